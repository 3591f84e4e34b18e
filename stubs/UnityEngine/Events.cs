// Stand-in for the Unity engine's UnityEvent: listeners added in code or by the host, then Invoke.
// An instantiated clone gets its own copy, whose listeners on objects inside the copied hierarchy
// point at the clone's objects, as scene-wired listeners do.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }

        internal UnityEvent CopyFor(Func<object, object> remap)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction a in listeners)
            {
                object target = a.Target == null ? null : remap(a.Target);
                copy.listeners.Add(target == a.Target ? a : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, a.Method));
            }
            return copy;
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
    }
}
