using System.Collections.Generic;

namespace cyreno.SlotsClub.Common.U3D.CommonBase.Sound
{
    /// <summary>
    /// A pool of sources for one clip, handed out in turn, so that quick repeats of the clip
    /// overlap instead of cutting each other off.
    /// </summary>
    public class RunningSoundEffect
    {
        private readonly IList<CustomAudioSource> _audioSources;
        private int _nextIndex;

        public RunningSoundEffect(IList<CustomAudioSource> audioSources)
        {
            _audioSources = audioSources;
        }

        /// <summary>
        /// Round robin: with 3 sources the calls return 0, 1, 2, 0, ...
        /// </summary>
        public CustomAudioSource NextAudioSource()
        {
            var audioSource = _audioSources[_nextIndex];
            _nextIndex = (_nextIndex + 1) % _audioSources.Count;
            return audioSource;
        }
    }
}
