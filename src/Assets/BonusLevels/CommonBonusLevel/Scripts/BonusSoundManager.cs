/*
 * Plays bonus-level sounds by key. InitializeSounds maps each key in the machine's
 * SlotBonusSoundByKey configuration to a new child audio source whose clip is the entry of sounds
 * with the configured name. OnPlaySound, reached through SlotBonusPlaySoundPayload or
 * PlayBackgroundMusic, looks up the key and plays it if the matching music or sound setting is on.
 * The stop overrides split the map by the background key: the music stop handles only that entry,
 * and the effects stop handles all the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.CommonBase.Sound;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts
{
    public class BonusSoundManager:BaseSoundManager
    {
        /// <summary>
        /// This key separates music from effects in the two stop methods, so it must match the
        /// configuration key of the background track.
        /// </summary>
        private const string BackgroundMusicSoundKey = "background";
        /// <summary>
        /// Clips assigned from outside; InitializeSounds matches them to configuration values by
        /// clip name.
        /// </summary>
        public AudioClip[] sounds;
        private IDictionary<string, CustomAudioSource> _soundsByKey = new Dictionary<string, CustomAudioSource>();

        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<SlotBonusPlaySoundPayload>(OnPlaySound);
        }

        protected override void Start()
        {
            base.Start();
            PlayBackgroundMusic();
        }

        protected override void InitializeSounds()
        {
            IGameManager gameMan = Resolve<IGameManager>();
            int slotServerId = gameMan.CurrentMachineId;


            IConfigurationManager appConfig = Resolve<IConfigurationManager>();
            SlotMachine slotMachineConfig = appConfig.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(slotServerId);

            // With no configuration for the current machine, the map stays empty and every play
            // request is ignored.
            if (slotMachineConfig == null)
            {
                return;
            }

            ILobbyData gameLobbyData = Resolve<ILobbyData>();
            MachineObj machineObj = gameLobbyData.GetMachineById(slotMachineConfig.SlotServerId);


            var dummiesBySounds = slotMachineConfig.SlotBonusSoundByKey;
            _soundsByKey = dummiesBySounds
                .ToDictionary(pair => pair.Key, pair =>
                {

                    // FirstOrDefault yields null when no clip has the configured name, and reading
                    // its name then throws, so each configured value must name a clip in sounds.
                    AudioClip currentSound = sounds.FirstOrDefault(a => a.name == pair.Value);
                    AudioSource createdAudioSource = createChildAudioSource(currentSound.name);
                    createdAudioSource.clip = currentSound;
                    return CustomAudioSource.CreateCustomAudioSource(createdAudioSource);
                });

        }

        private void OnPlaySound(SlotBonusPlaySoundPayload slotBonusPlaySoundPayload)
        {
            string sound = slotBonusPlaySoundPayload.SoundKey;

            // Music and effects are gated by separate settings.
            if (slotBonusPlaySoundPayload.IsMusic && !IsMusicOn)
            {
                return;
            }

            if (!slotBonusPlaySoundPayload.IsMusic && !IsSoundOn)
            {
                return;
            }

            // Keys missing from the map are ignored silently.
            if (_soundsByKey.ContainsKey(sound))
            {
                PlayAudioSource(_soundsByKey[sound],
                    slotBonusPlaySoundPayload.IsPlaySound,
                    slotBonusPlaySoundPayload.IsLoop,
                    timeDelay: 0);
            }

        }

        protected override void OnStopAllSfx()
        {
            foreach (var keyValuePair in _soundsByKey)
            { 
                // Every entry except the background one is stopped, and null entries are skipped.
                if (keyValuePair.Key != BackgroundMusicSoundKey && keyValuePair.Value != null)
                    keyValuePair.Value.Stop(0);
            }
        }

        protected override void OnStopAllMusic()
        {
            foreach (var keyValuePair in _soundsByKey)
            {
                if (keyValuePair.Key == BackgroundMusicSoundKey)
                {
                    keyValuePair.Value.Stop(0);
                }
            }
        }

        protected override void PlayBackgroundMusic()
        {
            // Goes through OnPlaySound, so the music setting and the key lookup apply to
            // background music too.
            OnPlaySound(new SlotBonusPlaySoundPayload(BackgroundMusicSoundKey, true, true, true));
        }
    }
}
