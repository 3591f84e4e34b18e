// Stand-in for the Unity engine's scene manager: the host registers the build list (scene names in
// build-index order) and, per scene, code that builds it. A load unloads every object not kept by
// DontDestroyOnLoad at the end of the frame, then builds the new scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static List<string> buildList = new List<string>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static int? pending;

        internal static void Reset() { buildList = new List<string>(); builders = new Dictionary<string, Action>(); active = new Scene { name = "", buildIndex = -1 }; pending = null; }

        /// <summary>Host: the build list, names in build-index order.</summary>
        public static void SetBuildList(params string[] names) { buildList = new List<string>(names); }
        /// <summary>Host: code that builds the named scene's objects.</summary>
        public static void RegisterScene(string name, Action build) { builders[name] = build; }
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string name) { LoadScene(IndexOf(name)); }
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= buildList.Count) throw new ArgumentException("Scene " + index + " is not in the build list");
            pending = index;
        }
        public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int index) { LoadScene(index); return new AsyncOperation(); }

        static int IndexOf(string name)
        {
            int i = buildList.IndexOf(name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build list");
            return i;
        }

        internal static void EndOfFrame()
        {
            if (pending.HasValue) LoadNow(pending.Value);
        }

        /// <summary>Host: loads a scene at once (the first scene, or a test's own scene).</summary>
        public static void LoadNow(int index)
        {
            pending = null;
            Engine.UnloadScene();
            active = new Scene { name = buildList[index], buildIndex = index };
            Action build;
            bool wasInFrame = Engine.inFrame;
            Engine.inFrame = false;
            try { if (builders.TryGetValue(active.name, out build)) build(); }
            finally { Engine.inFrame = wasInFrame; }
            Engine.Awaken();
        }
        public static void LoadNow(string name) { LoadNow(IndexOf(name)); }
    }
}

namespace UnityEngine
{
    public class AsyncOperation { }
}
