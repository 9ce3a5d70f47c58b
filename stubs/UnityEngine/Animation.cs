// Stand-in for the Unity engine: Animation, AnimationState and AnimationClip (timing and clip events, no drawing).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public string name;
        public float time;
        public float speed = 1f;
        public bool enabled;
        public float length { get { return Animation.LengthOf(name); } }

        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }
    }

    /// <summary>
    /// Keeps one state per clip name, created on demand. A playing state runs for its clip's length of
    /// game time at its speed (backwards when negative), sends the table's events for the clip as it
    /// passes them, and stops at the end.
    /// </summary>
    public class Animation : Behaviour, IEnumerable, IEngineTick
    {
        /// <summary>Clip lengths in seconds by clip name (filled by the player stand-in); else 1 s.</summary>
        public static Dictionary<string, float> ClipLengths = new Dictionary<string, float>();
        /// <summary>Events by clip name: (time, method sent to the game object).</summary>
        public static Dictionary<string, List<KeyValuePair<float, string>>> ClipEvents =
            new Dictionary<string, List<KeyValuePair<float, string>>>();

        public AnimationClip clip { get; set; }

        // Readonly: Instantiate leaves it out, so a copy starts with fresh states, as in Unity.
        private readonly List<AnimationState> states = new List<AnimationState>();

        internal static float LengthOf(string clipName)
        {
            float length;
            return clipName != null && ClipLengths.TryGetValue(clipName, out length) && length > 0 ? length : 1f;
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.name == name) return s;
                }
                AnimationState state = new AnimationState();
                state.name = name;
                states.Add(state);
                return state;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        public bool IsPlaying(string name)
        {
            foreach (AnimationState s in states)
            {
                if (s.name == name) return s.enabled;
            }
            return false;
        }

        /// <summary>Plays the default clip, else the first state; false when there is neither.</summary>
        public bool Play()
        {
            if (clip != null) return Play(clip.name);
            return states.Count > 0 && Play(states[0].name);
        }

        /// <summary>Stops the others; a state already playing goes on from its time, as in Unity.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState s in states)
            {
                if (s != state) StopState(s);
            }
            state.enabled = true;
            return true;
        }

        /// <summary>No blending here: the fade ends at once.</summary>
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        public void Stop(string name)
        {
            StopState(this[name]);
        }

        private static void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
        }

        void IEngineTick.EngineTick()
        {
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.enabled || s.speed == 0f) continue;
                float length = s.length;
                float old = s.time;
                float now = old + Time.deltaTime * s.speed;
                bool forward = s.speed > 0f;
                bool ended = forward ? now >= length : now <= 0f;
                if (ended) now = forward ? length : 0f;
                s.time = now;

                List<KeyValuePair<float, string>> events;
                if (ClipEvents.TryGetValue(s.name, out events))
                {
                    foreach (KeyValuePair<float, string> e in events)
                    {
                        float t = e.Key;
                        bool passed = forward ? (t >= old && (t < now || ended)) : (t <= old && (t > now || ended));
                        if (passed) gameObject.SendMessage(e.Value, null, SendMessageOptions.DontRequireReceiver);
                    }
                }
                // A handler may have restarted or stopped the state; only end it when it was left running.
                if (ended && s.enabled && s.time == now) StopState(s);
            }
        }
    }
}
