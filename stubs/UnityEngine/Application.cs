// Stand-in for the Unity engine's Application, Screen, Debug, PlayerPrefs, Resources, TextAsset
// and the inspector attributes. PlayerPrefs keep their values in a file in the persistent folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android }
    public enum SystemLanguage { English, Polish, Russian, German }

    public static class Application
    {
        static string dataPath;
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform { get; set; }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get; set; }
        /// <summary>Set true by Quit.</summary>
        public static bool quitRequested { get; private set; }

        internal static void Reset() { platform = RuntimePlatform.LinuxPlayer; systemLanguage = SystemLanguage.English; targetFrameRate = -1; quitRequested = false; Screen.SetResolution(1920, 1080, true); }

        /// <summary>A real folder; the host may point it elsewhere (tests use a temporary one).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's persistentDataPath is read-only; this setter also drops the cached prefs so
            // that they load again from the new folder.
            set { dataPath = value; PlayerPrefs.Reset(); }
        }
        /// <summary>
        /// Quit only sets quitRequested and everything keeps running, while a Unity player closes.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        [Obsolete] public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        [Obsolete] public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        [Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() { return width + " x " + height; }
    }

    public static class Screen
    {
        public static int sleepTimeout;
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Reset() { values = null; }
        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int i = line.LastIndexOf('=');
                            if (i > 0) values[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
                        }
                }
                return values;
            }
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        /// <summary>
        /// Only Save writes the file, so values set without it are dropped when the prefs are
        /// reset; Unity also writes them when the application quits.
        /// </summary>
        public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value)); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        static Dictionary<string, Object> registered = new Dictionary<string, Object>();
        internal static void Reset() { registered = new Dictionary<string, Object>(); }

        /// <summary>Host: registers a prefab or asset under its Resources path.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static Object Load(string path)
        {
            Object o;
            if (registered.TryGetValue(path, out o)) return o;
            // Only .txt files beside the program are read from disk, as TextAsset, else null is
            // returned; Unity loads assets of every kind from the Resources folders built into the
            // player.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }
        public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
