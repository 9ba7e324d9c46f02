using System.Collections.Generic;
using BRIRENEX.Common.DataSettings;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.CommonBase.Sound
{
    /// <summary>
    /// Base of the scene sound managers. It keeps the sound and music switches, starting from the
    /// stored local settings, and serves the common sound actions: switching sound or music on and
    /// off, and stopping all effects or all music. Each subclass owns its audio sources.
    /// </summary>
    public abstract class BaseSoundManager : ManagerBase
    {
        #region Properties

        /// <summary>
        /// This manager's copy of the switch. Only the general sound manager writes the switch
        /// back to the local settings.
        /// </summary>
        protected bool IsSoundOn { get; private set; }

        protected bool IsMusicOn { get; private set; }

        #endregion

        #region Lifecycle

        /// <summary>
        /// The switches are read before the sources are built, so a subclass may play from
        /// InitializeSounds already.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            var localSoundSettings = Resolve<ILocalSoundSettings>();
            IsSoundOn = localSoundSettings.IsSoundOn;
            IsMusicOn = localSoundSettings.IsMusicOn;

            InitializeSounds();
        }

        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<CommonSoundActionPayload>(OnCommonSoundAction);
        }

        #endregion

        #region Abstract Members

        /// <summary>
        /// Builds this manager's audio sources. Called once, from Awake.
        /// </summary>
        protected abstract void InitializeSounds();

        protected abstract void OnStopAllSfx();

        protected abstract void OnStopAllMusic();

        /// <summary>
        /// Starts the scene's background music, if it has one. Called when music is switched on.
        /// </summary>
        protected abstract void PlayBackgroundMusic();

        #endregion

        #region Sound Switches

        /// <summary>
        /// Switching music off stops all music at once; switching it on restarts the background
        /// music.
        /// </summary>
        protected virtual void SwitchMusicOnOff(bool isOn)
        {
            IsMusicOn = isOn;

            if (isOn)
            {
                PlayBackgroundMusic();
            }
            else
            {
                OnStopAllMusic();
            }
        }

        /// <summary>
        /// Switching sound off stops the effects that are playing. Nothing is replayed when it is
        /// switched on again.
        /// </summary>
        protected virtual void SwitchSoundOnOff(bool isOn)
        {
            IsSoundOn = isOn;

            if (!isOn)
            {
                OnStopAllSfx();
            }
        }

        private void OnCommonSoundAction(CommonSoundActionPayload commonSoundActionPayload)
        {
            switch (commonSoundActionPayload.ActionType)
            {
                case CommonSoundActionEventType.SoundOn:
                    SwitchSoundOnOff(true);
                    break;
                case CommonSoundActionEventType.SoundOff:
                    SwitchSoundOnOff(false);
                    break;
                case CommonSoundActionEventType.MusicOn:
                    SwitchMusicOnOff(true);
                    break;
                case CommonSoundActionEventType.MusicOff:
                    SwitchMusicOnOff(false);
                    break;
                case CommonSoundActionEventType.StopAllSoundFx:
                    OnStopAllSfx();
                    break;
                case CommonSoundActionEventType.StopAllMusic:
                    OnStopAllMusic();
                    break;
            }
        }

        #endregion

        #region Audio Source Helpers

        /// <summary>
        /// Creates a child object named after the sound, carrying a new AudioSource.
        /// </summary>
        protected AudioSource createChildAudioSource(string audioSourceName)
        {
            var audioObject = new GameObject(audioSourceName);
            audioObject.transform.parent = transform;

            return audioObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// Plays or stops one source. Playing fades in over fadeMillis up to volume; stopping fades
        /// out over fadeMillis. timeDelay is the start delay in samples, as AudioSource.Play takes
        /// it.
        /// </summary>
        protected void PlayAudioSource(CustomAudioSource customAudioSource, bool isPlay, bool isLoop, uint fadeMillis = 0u, float volume = 1f, ulong timeDelay = 0ul)
        {
            if (isPlay)
            {
                customAudioSource.Play(isLoop, fadeMillis, volume, timeDelay);
            }
            else
            {
                customAudioSource.Stop(fadeMillis);
            }
        }

        protected void StopAllAudioSources(IEnumerable<CustomAudioSource> customAudioSources)
        {
            foreach (var customAudioSource in customAudioSources)
            {
                customAudioSource.Stop(0u);
            }
        }

        #endregion
    }
}
