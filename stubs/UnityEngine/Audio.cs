// Stand-in for the Unity engine's audio mixer: named float parameters and snapshots that remember
// which one was last switched to.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { floats[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return floats.TryGetValue(name, out value); }
    }

    public class AudioMixerSnapshot : Object
    {
        /// <summary>Host: the snapshot last transitioned to.</summary>
        public static AudioMixerSnapshot current { get; private set; }
        public void TransitionTo(float timeToReach) { current = this; }
    }
}
