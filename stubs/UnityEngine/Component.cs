// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the lookups on the
// owning object, the enabled flag with OnEnable/OnDisable, coroutines and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

        // Copies the serialized state of a source component into this clone, pointing references
        // inside the copied hierarchy at the copy's own objects.
        internal virtual void CopyFields(Component source, Dictionary<Object, Object> map)
        {
            // Every instance field is copied, private ones too, and then the runtime flags,
            // coroutines and timers are cleared; Unity's Instantiate copies only serialized fields
            // and leaves the others as the constructor sets them.
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(this, Remap(f.GetValue(source), map));
            if (this is MonoBehaviour mb) mb.ResetRuntimeState();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken)
                {
                    mb.onEnabled = value;
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable", null);
                }
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

        internal void ResetRuntimeState()
        {
            awoken = started = onEnabled = false;
            coroutines = new List<Coroutine>();
            invokes = new List<KeyValuePair<string, float>>();
        }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, null, true));
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; }

        public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); }
    }
}
