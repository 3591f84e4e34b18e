// Stand-in for the Unity engine's rendering, sound and animation components: they hold their state
// and do what the callers read back (an Animator's parameters, an AudioSource's playing flag, ...).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// The camera is not checked for being enabled, which Unity's Camera.main requires.
        /// </summary>
        public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>Host: the clips played once, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        /// <summary>
        /// isPlaying never turns false again here, while Unity's turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        AnimatorStateInfo state;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }
        public void Play(int stateNameHash, int layer, float normalizedTime) { state.fullPathHash = stateNameHash; state.normalizedTime = normalizedTime; }
        /// <summary>
        /// normalizedTime grows by deltaTime itself, as if every state lasted one second; Unity
        /// advances it by the elapsed time over the clip's length.
        /// </summary>
        public void Update(float deltaTime) { state.normalizedTime += deltaTime; }
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        /// <summary>
        /// A trigger stays set here; Unity clears it when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] { get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(); return s; } }
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public static class GUI
    {
        static readonly List<string> labels = new List<string>(), shown = new List<string>();
        static string clicked;
        internal static void Reset() { labels.Clear(); shown.Clear(); clicked = null; }
        internal static void BeginFrame() { labels.Clear(); }
        internal static void EndFrame() { shown.Clear(); shown.AddRange(labels); clicked = null; }

        /// <summary>Host: the texts that the last frame's OnGUI showed.</summary>
        public static IList<string> Shown { get { return shown.AsReadOnly(); } }
        /// <summary>Host: clicks the button with this text in the next frame's OnGUI.</summary>
        public static void Click(string text) { clicked = text; }

        public static void Label(Rect position, string text) { labels.Add(text); }
        public static bool Button(Rect position, string text) { labels.Add(text); return clicked == text; }
    }
}
