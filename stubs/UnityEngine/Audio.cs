// Stand-in for the Unity engine: AudioSource and AudioClip (keeps what plays and for how long, sounds nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Clip lengths in seconds by clip name (filled by the player stand-in); else 1 s.</summary>
        public static Dictionary<string, float> Lengths = new Dictionary<string, float>();

        public float length
        {
            get
            {
                float length;
                return name != null && Lengths.TryGetValue(name, out length) && length > 0 ? length : 1f;
            }
        }
    }

    /// <summary>
    /// Plays its clip for the clip's length (for ever when looping); Pause keeps the time, Stop
    /// rewinds. Turning the object off stops it; turning it on plays the clip when playOnAwake.
    /// </summary>
    public class AudioSource : Behaviour, IEngineTick
    {
        /// <summary>The name of every clip played at a volume above 0, in order: what sounded.</summary>
        public static List<string> PlayLog = new List<string>();

        public AudioClip clip { get; set; }
        public bool loop;
        public float volume = 1f;
        public bool playOnAwake = true;
        public float time;

        private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (clip == null) return;
            if (!playing && time >= clip.length) time = 0f;
            playing = true;
            if (volume > 0f) PlayLog.Add(clip.name);
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        void IEngineTick.EngineTick()
        {
            if (!playing) return;
            if (clip == null)
            {
                Stop();
                return;
            }
            time += Time.deltaTime;
            float length = clip.length;
            if (time >= length)
            {
                if (loop) time %= length;
                else Stop();
            }
        }
    }
}
