// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// A particle system. No particles are made: the system keeps its settings and plays for its duration in game time,
    /// or until stopped when it loops (as it does until set otherwise). Deactivating it stops it.
    /// </summary>
    public class ParticleSystem : Component
    {
        private bool _playing;
        private double _startedAt;

        public ParticleSystem()
        {
            duration = 5f;
            loop = true;
        }

        /// <summary>Seconds one cycle of the system lasts.</summary>
        public float duration { get; set; }

        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                Refresh();
                return _playing;
            }
        }

        public bool isStopped
        {
            get
            {
                Refresh();
                return !_playing;
            }
        }

        public void Play()
        {
            Refresh();
            if (!_playing)
            {
                _playing = true;
                _startedAt = Time.time;
            }
        }

        public void Stop()
        {
            _playing = false;
        }

        /// <summary>Removes the particles: there are none.</summary>
        public void Clear()
        {
        }

        private void Refresh()
        {
            if (!_playing)
            {
                return;
            }
            if (!IsAlive || !gameObject.activeInHierarchy || (!loop && Time.time - _startedAt >= duration))
            {
                _playing = false;
            }
        }
    }
}
