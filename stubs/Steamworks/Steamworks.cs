// Stand-in for the Steam client API (Steamworks.NET and its SteamManager): no Steam client runs
// here, so SteamManager.Initialized is false unless a test's own call sets it. While it is off,
// the calls made through it do nothing.
using System.Collections.Generic;

public class SteamManager : UnityEngine.MonoBehaviour
{
    public static bool Initialized { get; private set; }

    /// <summary>Test-only: pretends that a Steam client is running.</summary>
    public static void SetInitializedForTest(bool value) { Initialized = value; Steamworks.SteamUserStats.Clear(); }
}

namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName() { return SteamManager.Initialized ? "SteamUser" : ""; }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>(), stored = new HashSet<string>();
        internal static void Clear() { achieved.Clear(); stored.Clear(); }

        public static bool SetAchievement(string name)
        {
            if (!SteamManager.Initialized) return false;
            achieved.Add(name);
            return true;
        }

        public static bool StoreStats()
        {
            if (!SteamManager.Initialized) return false;
            stored.UnionWith(achieved);
            return true;
        }

        /// <summary>Whether the achievement was set and stored.</summary>
        public static bool GetAchievement(string name, out bool isAchieved)
        {
            isAchieved = stored.Contains(name);
            return SteamManager.Initialized;
        }
    }
}
