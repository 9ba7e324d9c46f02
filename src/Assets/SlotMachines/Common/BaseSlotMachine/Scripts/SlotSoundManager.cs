/*
 * Plays slot-machine sound effects and music in response to payloads published through the base
 * class's subscription system. InitializeSounds takes the clips from the scene's
 * SlotMachineManager and splits them by whether their name is a listed music type. Each clip gets
 * its own child audio source in one of two dictionaries keyed by clip name. Handlers pick a clip
 * name directly, at random or round-robin, and route it through PlaySlotMachineSound or
 * PlaySlotMachineMusic, which honour the sound and music switches. The stop-all hooks silence each
 * dictionary separately.
 */
using System.Linq;
using cyreno.SlotsClub.Common.U3D.CommonBase.Sound;
using UnityEngine;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.SoundFX;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class SlotSoundManager : BaseSoundManager
    {
        /// <summary>
        /// Round-robin position into _stopEnumArr for the next reel-stop sound; it persists between
        /// events.
        /// </summary>
        private int _currentStopSoundIndex;
        /// <summary>
        /// Wrap point for the counter; it equals the five names in _stopEnumArr.
        /// </summary>
        private const int MaxStopSounds = 5;

        /// <summary>
        /// Keyed by clip name; looking up a name that has no clip throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, CustomAudioSource> _slotMachineSoundsDic = new Dictionary<string, CustomAudioSource>();
        private Dictionary<string, CustomAudioSource> _slotMachineMusicDic = new Dictionary<string, CustomAudioSource>();

        /// <summary>
        /// Music clip names chosen at random by OnAmbientPlaySoundEvent; each must exist in
        /// _slotMachineMusicDic.
        /// </summary>
        private string[] _ambientEnumArr = new[]
                                           {
                                               "ambient1",
                                               "ambient2",
                                               "ambient3",
                                               "ambient4",
                                               "ambient5"
                                           };

        private string[] _spinEnumArr = new[]
                                        {
                                            "spin1",
                                            "spin2",
                                            "spin3"
                                        };

        private string[] _stopEnumArr = new[]
                                        {
                                            "stop1",
                                            "stop2",
                                            "stop3",
                                            "stop4",
                                            "stop5"
                                        };

        /// <summary>
        /// Win names are looked up in the sound-effect dictionary, not the music one.
        /// </summary>
        private string[] _winEnumArr = new[]
                                       {
                                           "win_small",
                                           "win_medium"
                                       };

        public override void Subscribe()
        {
            // Keeps the base class subscriptions before adding the slot-machine payload handlers.
            base.Subscribe();

            Subscribe<SlotMachinePlaySoundPayload>(OnSlotMachinePlaySoundEvent);
            Subscribe<SlotMachinePlayMusicPayload>(OnSlotMachinePlayMusicEvent);
            Subscribe<AmbientPlaySoundPayload>(OnAmbientPlaySoundEvent);
            Subscribe<SpinPlaySoundPayload>(OnSpinPlaySoundEvent);
            Subscribe<SpinStopSoundPayload>(OnSpinStopSoundEvent);
            Subscribe<StopReelPlaySoundPayload>(OnStopReelSoundEvent);
            Subscribe<WinPlaySoundPayload>(OnWinPlaySoundEvent);
        }

        protected override void Start()
        {
            base.Start();

            // "background" must be the name of a clip in the music dictionary, or the lookup
            // throws.
            PlayBackgroundMusic();
        }

        protected override void InitializeSounds()
        {
            // Needs a SlotMachineManager in the scene; FindObjectOfType returns null otherwise and
            // the next line throws.
            var slotMachineManager = FindObjectOfType<SlotMachineManager>();

            var slotMachineSounds = slotMachineManager.sounds;

            // The two filters are complementary, so each clip lands in exactly one dictionary.
            var slotMachineRegularSounds = slotMachineSounds.Where(s => !SlotMachineMusicType.AllMusicTypes.Contains(s.name));
            var slotMachineMusics = slotMachineSounds.Where(s => SlotMachineMusicType.AllMusicTypes.Contains(s.name));
            
            // ToDictionary throws ArgumentException if two clips share a name.
            _slotMachineSoundsDic = slotMachineRegularSounds.ToDictionary(a => a.name, a =>
                                                                         {
                                                                             var newAudioSource = createChildAudioSource(a.name);
                                                                             newAudioSource.clip = a;
                                                                             return CustomAudioSource.CreateCustomAudioSource(newAudioSource);
                                                                         }
                                                     );
            _slotMachineMusicDic = slotMachineMusics.ToDictionary(a => a.name, a =>
                                                                               {
                                                                                   var newAudioSource = createChildAudioSource(a.name);
                                                                                   newAudioSource.clip = a;
                                                                                   return CustomAudioSource.CreateCustomAudioSource(newAudioSource);
                                                                               }
                                                    );
        }

        protected override void OnStopAllSfx()
        {
            StopAllAudioSources(_slotMachineSoundsDic.Values);
        }

        protected override void OnStopAllMusic()
        {
            StopAllAudioSources(_slotMachineMusicDic.Values);
        }

        protected override void PlayBackgroundMusic()
        {
            OnSlotMachinePlayMusicEvent(new SlotMachinePlayMusicPayload("background", true, true, 500u));
        }

        void OnSlotMachinePlaySoundEvent(SlotMachinePlaySoundPayload slotMachinePlaySoundPayload)
        {
            var soundToPlay = slotMachinePlaySoundPayload.SoundToPlay;
            PlaySlotMachineSound(soundToPlay, slotMachinePlaySoundPayload.IsPlaySound, slotMachinePlaySoundPayload.IsLoop);
        }

        void OnSlotMachinePlayMusicEvent(SlotMachinePlayMusicPayload slotMachinePlaySounMusicPayload)
        {
            var musicToPlay = slotMachinePlaySounMusicPayload.MusicToPlay;
            PlaySlotMachineMusic(musicToPlay, slotMachinePlaySounMusicPayload.IsPlaySound, slotMachinePlaySounMusicPayload.IsLoop);
        }

        void OnWinPlaySoundEvent(WinPlaySoundPayload winPlaySoundPayload)
        {
            // Random.Range with int bounds excludes the upper bound; here it yields 0 or 1, one of
            // the two win names.
            var windIndex = Random.Range(0, _winEnumArr.Length);
            PlaySlotMachineSound(_winEnumArr[windIndex], winPlaySoundPayload.IsPlaySound, winPlaySoundPayload.IsLoop);
        }

        void OnAmbientPlaySoundEvent(AmbientPlaySoundPayload ambientPlaySoundPayload)
        {
            var ambientIndex = Random.Range(0, _ambientEnumArr.Length);
            // Ambient tracks play once without looping; with music off nothing plays.
            PlaySlotMachineMusic(_ambientEnumArr[ambientIndex], true, false);
        }

        void OnSpinPlaySoundEvent(SpinPlaySoundPayload spinPlaySoundPayload)
        {
            var spinIndex = Random.Range(0, _spinEnumArr.Length);
            // Spin tracks loop until OnSpinStopSoundEvent stops them.
            PlaySlotMachineMusic(_spinEnumArr[spinIndex], true, true);
        }

        void OnSpinStopSoundEvent(SpinStopSoundPayload spinStopSoundPayload)
        {
            // All three spin tracks are stopped because the one chosen at random is not stored.
            // The payload's fade time is passed along, and this path does not check IsMusicOn.
            foreach (var spinSoundToStop in _spinEnumArr)
            {
                PlayAudioSource(_slotMachineMusicDic[spinSoundToStop], false, false, spinStopSoundPayload.FadeMillis, 1);
            }
        }

        void OnStopReelSoundEvent(StopReelPlaySoundPayload stopReelPlaySoundPayload)
        {
            // Post-increment uses the current value and then advances it; the calls play stop1 to
            // stop5, the counter wraps to 0, and the sixth call plays "stop1" again.
            var stopIndex = _currentStopSoundIndex++;

            if (_currentStopSoundIndex >= MaxStopSounds)
            {
                _currentStopSoundIndex = 0;
            }

            var stopSoundToPlay = _stopEnumArr[stopIndex];

            PlaySlotMachineSound(stopSoundToPlay, stopReelPlaySoundPayload.IsPlaySound, stopReelPlaySoundPayload.IsLoop);
        }

        private void PlaySlotMachineSound(string soundToPlay, bool isToPlay, bool isLoop)
        {
            // With sound off the request is dropped, including requests to stop a sound.
            if (!IsSoundOn) return;

            PlayAudioSource(_slotMachineSoundsDic[soundToPlay], isToPlay, isLoop);
        }

        private void PlaySlotMachineMusic(string musicToPlay, bool isToPlay, bool isLoop)
        {
            if (!IsMusicOn) return;

            // A stop request pauses the track instead of stopping it, and only while music is on.
            if (isToPlay)
                PlayAudioSource(_slotMachineMusicDic[musicToPlay], true, isLoop);
            else
                _slotMachineMusicDic[musicToPlay].Pause();
        }
    }
}
