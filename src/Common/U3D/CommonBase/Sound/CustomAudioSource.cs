using System.Collections;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.CommonBase.Sound
{
    /// <summary>
    /// Wraps one AudioSource and adds volume fades. It lives on the AudioSource's object, so
    /// moving or destroying that object moves or destroys both.
    /// </summary>
    public class CustomAudioSource : MonoBehaviour
    {
        private AudioSource _audioSource;
        private Coroutine _fadeCoroutine;

        #region Factory

        /// <summary>
        /// Adds a wrapper for the given source to the source's own object.
        /// </summary>
        public static CustomAudioSource CreateCustomAudioSource(AudioSource audioSource)
        {
            var customAudioSource = audioSource.gameObject.AddComponent<CustomAudioSource>();
            customAudioSource._audioSource = audioSource;
            return customAudioSource;
        }

        #endregion

        #region Properties

        public bool IsPlaying
        {
            get { return _audioSource.isPlaying; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts from silence when fadeMillis is above 0, otherwise at volume straight away. A
        /// running fade is cancelled first. An inactive object cannot run the fade, so it starts
        /// at volume.
        /// </summary>
        public void Play(bool isLoop, uint fadeMillis, float volume, ulong timeDelay)
        {
            StopFade();

            _audioSource.loop = isLoop;

            if (fadeMillis > 0 && gameObject.activeInHierarchy)
            {
                _audioSource.volume = 0f;
                _audioSource.Play(timeDelay);
                _fadeCoroutine = StartCoroutine(Fade(volume, fadeMillis, false));
            }
            else
            {
                _audioSource.volume = volume;
                _audioSource.Play(timeDelay);
            }
        }

        /// <summary>
        /// With fadeMillis above 0 the volume falls to silence first and the source stops at the
        /// end of the fade; a source that is not playing, or on an inactive object, stops at
        /// once.
        /// </summary>
        public void Stop(uint fadeMillis)
        {
            StopFade();

            if (fadeMillis > 0 && _audioSource.isPlaying && gameObject.activeInHierarchy)
            {
                _fadeCoroutine = StartCoroutine(Fade(0f, fadeMillis, true));
            }
            else
            {
                _audioSource.Stop();
            }
        }

        public void Pause()
        {
            StopFade();
            _audioSource.Pause();
        }

        #endregion

        #region Private Methods

        private void StopFade()
        {
            if (_fadeCoroutine != null)
            {
                StopCoroutine(_fadeCoroutine);
                _fadeCoroutine = null;
            }
        }

        private IEnumerator Fade(float toVolume, uint fadeMillis, bool isStopAtEnd)
        {
            float fromVolume = _audioSource.volume;
            float duration = fadeMillis / 1000f;
            float elapsed = 0f;

            while (elapsed < duration)
            {
                yield return null;

                elapsed += Time.deltaTime;
                _audioSource.volume = Mathf.Lerp(fromVolume, toVolume, elapsed / duration);
            }

            _audioSource.volume = toVolume;
            if (isStopAtEnd)
            {
                _audioSource.Stop();
            }

            _fadeCoroutine = null;
        }

        #endregion
    }
}
