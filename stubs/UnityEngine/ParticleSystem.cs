// Stand-in for the Unity engine: ParticleSystem (keeps its playing state and time, emits nothing).
namespace UnityEngine
{
    /// <summary>
    /// Plays from creation (play on awake), loops by default; a non-looping system stops after its
    /// duration of game time scaled by playbackSpeed.
    /// </summary>
    public class ParticleSystem : Component, IEngineTick
    {
        public float playbackSpeed = 1f;
        public float duration = 1f;
        public bool loop = true;
        public float time;
        public float startLifetime = 1f;

        private bool playing = true;
        private bool paused;

        public bool isPlaying { get { return playing; } }
        public bool isPaused { get { return paused; } }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }

        /// <summary>A paused system goes on from its time, a stopped one starts again.</summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.playing && !ps.paused) ps.time = 0f;
                ps.playing = true;
                ps.paused = false;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = false;
                ps.paused = false;
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = false;
                ps.paused = true;
            }
        }

        /// <summary>There are no particles to remove; the state is unchanged, as in Unity.</summary>
        public void Clear(bool withChildren = true)
        {
        }

        /// <summary>Moves the time to t and leaves the system paused, as in Unity.</summary>
        public void Simulate(float t)
        {
            foreach (ParticleSystem ps in Systems(true))
            {
                ps.time = t;
                ps.playing = false;
                ps.paused = true;
            }
        }

        void IEngineTick.EngineTick()
        {
            if (!playing) return;
            time += Time.deltaTime * playbackSpeed;
            if (time >= duration)
            {
                if (loop && duration > 0f)
                {
                    time %= duration;
                }
                else
                {
                    time = duration;
                    playing = false;
                }
            }
        }
    }
}
