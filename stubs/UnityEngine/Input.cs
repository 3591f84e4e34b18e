// Stand-in for the Unity engine's Input: the host sets axes, buttons and keys; the Down/Up
// queries are true on the one frame of the change; ResetInputAxes clears for the rest of the frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Return, Escape, Space, Y }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> held = new HashSet<string>(), heldLast = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static bool cleared;

        internal static void Reset() { axes.Clear(); held.Clear(); heldLast.Clear(); down.Clear(); up.Clear(); cleared = false; }

        /// <summary>Host: sets an axis (Horizontal, Horizontal1, ...).</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>Host: holds or releases a button (Jump, Cancel, Jump1, ...).</summary>
        public static void SetButton(string name, bool pressed) { if (pressed) held.Add("b:" + name); else held.Remove("b:" + name); }
        /// <summary>Host: holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) held.Add("k:" + key); else held.Remove("k:" + key); }

        internal static void BeginFrame()
        {
            down = new HashSet<string>(held.Except(heldLast));
            up = new HashSet<string>(heldLast.Except(held));
            heldLast = new HashSet<string>(held);
            cleared = false;
        }

        public static float GetAxisRaw(string name) { float v; return !cleared && axes.TryGetValue(name, out v) ? v : 0f; }
        public static bool GetButtonDown(string name) { return !cleared && down.Contains("b:" + name); }
        public static bool GetButtonUp(string name) { return !cleared && up.Contains("b:" + name); }
        public static bool GetKey(KeyCode key) { return !cleared && held.Contains("k:" + key); }
        public static bool GetKeyDown(KeyCode key) { return !cleared && down.Contains("k:" + key); }
        public static bool GetKeyUp(KeyCode key) { return !cleared && up.Contains("k:" + key); }
        public static bool anyKey { get { return !cleared && heldLast.Count > 0; } }
        public static bool anyKeyDown { get { return !cleared && down.Count > 0; } }
        public static void ResetInputAxes() { cleared = true; }
    }
}
