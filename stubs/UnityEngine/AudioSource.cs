// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// Plays a clip. Nothing is heard: the source keeps its settings and plays for the clip's length in the stand-in's
    /// clock (unscaled, as audio ignores timeScale), or until stopped when it loops. Deactivating or disabling it
    /// stops it. A source without a clip does not play.
    /// </summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Samples per second that Play's delay counts in.</summary>
        private const double DelaySampleRate = 44100.0;

        private bool _playing;
        private bool _paused;
        private double _startedAt;
        private double _pausedAt;

        public AudioSource()
        {
            volume = 1f;
        }

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; }

        public bool isPlaying
        {
            get
            {
                Refresh();
                return _playing && !_paused;
            }
        }

        public void Play()
        {
            Play(0UL);
        }

        /// <summary>Plays from the start after a delay given in samples at 44.1 kHz.</summary>
        public void Play(ulong delay)
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            _playing = true;
            _paused = false;
            _startedAt = Time.unscaledTime + delay / DelaySampleRate;
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }

        /// <summary>Holds the clip where it is; playing it again starts it from the start.</summary>
        public void Pause()
        {
            Refresh();
            if (_playing && !_paused)
            {
                _paused = true;
                _pausedAt = Time.unscaledTime;
            }
        }

        /// <summary>Ends a clip that has run its length, and stops on deactivation.</summary>
        private void Refresh()
        {
            if (!_playing)
            {
                return;
            }
            if (!IsAlive || !isActiveAndEnabled)
            {
                Stop();
                return;
            }
            double elapsed = (_paused ? _pausedAt : Time.unscaledTime) - _startedAt;
            float length = clip != null ? clip.length : 0f;
            if (!loop && elapsed > 0.0 && elapsed >= length)
            {
                Stop();
            }
        }
    }
}
