// Stand-in for the Unity engine's player loop, driven by the host: Engine.Frame() runs one frame
// with a fixed step (Awake/OnEnable, Start, FixedUpdate with the plain physics, Update, coroutines,
// Invoke timers, OnGUI, end-of-frame coroutines, destroys and scene loads). Engine.Reset() starts
// from an empty world. Script exceptions are logged and the frame goes on, as in Unity; the host
// reads them from Engine.errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static readonly List<Exception> errors = new List<Exception>();
        internal static bool inFrame;
        static List<GameObject> objects = new List<GameObject>();
        static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;
        internal static event Action frameStart, reset;

        /// <summary>Forgets every object, timer, input, scene and pref: a fresh engine.</summary>
        public static void Reset()
        {
            objects = new List<GameObject>();
            pendingDestroys = new List<KeyValuePair<Object, float>>();
            errors.Clear();
            fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            GUI.Reset();
            EventSystems.EventSystem.current = null;
            Application.Reset();
            reset?.Invoke();
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

        /// <summary>Runs Awake of every component of an active object that has not woken yet, and OnEnable of each that has become enabled.</summary>
        internal static void Awaken() { foreach (GameObject go in AllObjects()) if (go.transform.parent == null) Awaken(go); }

        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
                    if (mb.enabledValue && !mb.onEnabled && go.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable", null); }
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable", null);
                    foreach (Coroutine co in mb.coroutines) co.done = true;
                }
            foreach (Transform child in go.transform.children.ToArray()) Disable(child.gameObject);
        }

        /// <summary>Runs n frames.</summary>
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
        public static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds / frameTime - 0.0001f)); }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            inFrame = true;
            try
            {
                Input.BeginFrame();
                Time.BeginFrame(frameTime);
                Awaken();
                frameStart?.Invoke();
                StartPending();
                fixedAccumulator += Time.deltaTime;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    // Time.deltaTime and Time.time keep the frame's values during FixedUpdate,
                    // where Unity gives fixedDeltaTime and the fixed step's time.
                    ForEachBehaviour(mb => Call(mb, "FixedUpdate", null));
                    Physics2D.Step(Time.fixedDeltaTime);
                }
                StartPending();
                ForEachBehaviour(mb => Call(mb, "Update", null));
                RunCoroutines(false);
                RunInvokes();
                ForEachBehaviour(mb => Call(mb, "LateUpdate", null));
                GUI.BeginFrame();
                ForEachBehaviour(mb => Call(mb, "OnGUI", null));
                GUI.EndFrame();
                RunCoroutines(true);
                RunDestroys();
                SceneManagement.SceneManager.EndOfFrame();
            }
            finally { inFrame = false; }
        }

        static void StartPending()
        {
            bool any = true;
            while (any)
            {
                any = false;
                ForEachBehaviour(mb =>
                {
                    if (mb.started) return;
                    mb.started = true;
                    any = true;
                    object r = Call(mb, "Start", null);
                    if (r is IEnumerator e) StartCoroutine(mb, e);
                });
            }
        }

        static void ForEachBehaviour(Action<MonoBehaviour> action)
        {
            // Objects run in the order they were registered, then in component order; there is no
            // script execution order setting as in Unity.
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.enabledValue && go.activeInHierarchy)
                        action(mb);
            }
        }

        /// <summary>Calls a message method by name (any access, 0 or 1 argument), as Unity does.</summary>
        internal static object Call(MonoBehaviour target, string name, object[] args, bool mustExist = false)
        {
            int count = args == null ? 0 : args.Length;
            MethodInfo m = Find(target.GetType(), name, count);
            if (m == null && count == 1) { m = Find(target.GetType(), name, 0); args = null; }
            if (m == null)
            {
                if (mustExist) throw new MissingMethodException(target.GetType().Name, name);
                return null;
            }
            return Invoke(target, m, m.GetParameters().Length == 0 ? null : args);
        }

        /// <summary>Sends a message that the method may take with or without its argument.</summary>
        internal static void Send(MonoBehaviour target, string name, object[] args) { Call(target, name, args); }

        internal static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string name, int count)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name + count), out MethodInfo m)) return m;
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
                methods[(type, name + count)] = m;
                return m;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine };
            owner.coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { errors.Add(e); Console.Error.WriteLine(e); co.done = true; return; }
            co.waitingFor = co.routine.Current;
            if (co.waitingFor is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (GameObject go in AllObjects())
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.coroutines.Count == 0) continue;
                    foreach (Coroutine co in mb.coroutines.ToArray())
                    {
                        if (co.done || mb.destroyed || !go.activeInHierarchy) continue;
                        bool atEnd = co.waitingFor is WaitForEndOfFrame;
                        if (atEnd != endOfFrame) continue;
                        // Any other yielded value, such as a Coroutine, resumes on the next frame;
                        // Unity waits for a yielded Coroutine to finish.
                        if (co.waitingFor is WaitForSeconds && Time.time < co.resumeAt - 1e-5f) continue;
                        Step(co);
                    }
                    mb.coroutines.RemoveAll(co => co.done);
                }
        }

        static void RunInvokes()
        {
            foreach (GameObject go in AllObjects())
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.invokes.Count == 0 || mb.destroyed) continue;
                    foreach (var inv in mb.invokes.ToArray())
                    {
                        if (Time.time < inv.Value - 1e-5f) continue;
                        mb.invokes.Remove(inv);
                        Call(mb, inv.Key, null);
                    }
                }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (var d in pendingDestroys.ToArray())
            {
                if (Time.time < d.Value - 1e-5f) continue;
                pendingDestroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                Disable(go);
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                // Components are flagged destroyed after OnDisable without an OnDestroy message,
                // which Unity sends to behaviours that have woken.
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here; Unity logs an error instead.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.onEnabled) Call(mb, "OnDisable", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>Destroys every object that is not kept by DontDestroyOnLoad (a scene change).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in AllObjects())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
            pendingDestroys.RemoveAll(d => d.Key.destroyed);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        internal static void Reset() { timeScale = 1f; fixedDeltaTime = 0.02f; deltaTime = time = 0; }
        internal static void BeginFrame(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
    }
}
