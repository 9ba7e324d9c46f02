/*
 * Plays general sound effects and music in response to published payloads, creating the audio
 * sources once at initialization. InitializeSounds splits soundClips into two groups. Ordinary
 * effects go into a dictionary keyed by clip name. Two running effects each get several sources
 * wrapped in a RunningSoundEffect. musicClips go into a second dictionary. The payload handlers
 * find the source by clip name and hand it to the base PlayAudioSource with the payload's loop,
 * fade and volume values. On/off switches are also written to ILocalSoundSettings, and the
 * stop-all overrides cover only the two dictionaries.
 */
using System.Linq;
using BRIRENEX.Common.DataSettings;
using cyreno.SlotsClub.Common.U3D.CommonBase.Sound;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
	public class GeneralSoundManager: BaseSoundManager
	{
		private const string GeneralSoundsName = "GeneralSounds";
		
		public AudioClip[] soundClips;
		public AudioClip[] musicClips;
		
		/// <summary>
		/// Keyed by clip name and replaced as a whole in InitializeSounds, so lookups before that
		/// find nothing.
		/// </summary>
		private Dictionary<string, CustomAudioSource> _generalSoundsDic = new Dictionary<string, CustomAudioSource>();
		private Dictionary<string, CustomAudioSource> _generalMusicDic = new Dictionary<string, CustomAudioSource>();

		/// <summary>
		/// The topbar money-up effect is built in InitializeSounds over TopbarMoneyUpMaxSounds
		/// sources.
		/// </summary>
		private RunningSoundEffect _topbarMoneyUpEffect;
		private const int TopbarMoneyUpMaxSounds = 7;
		
		private RunningSoundEffect _generalMoneyUpEffect;		
		private const int GeneralMoneyUpMaxSounds = 6;

		public override void Subscribe()
		{
			base.Subscribe();
			Subscribe<GeneralPlaySoundPayload>(OnGeneralSoundEvent);
			Subscribe<GeneralPlayMusicPayload>(OnGeneralPlayMusicPayload);
		}

		protected override void InitializeSounds()
		{
			var soundObject = new GameObject(GeneralSoundsName);
			soundObject.transform.parent = transform;

			// These two names are left out of the ordinary dictionary and handled by
			// RunningSoundEffect instead, matching the cases in OnGeneralSoundEvent.
			var runningSFXNames = new[] {"topbar_money_up", "general_money_up"};
			
			var nonRunningSfxClips = soundClips.Where(a => !runningSFXNames.Contains(a.name));
			
			// ToDictionary throws on a duplicate key, so every clip name in soundClips, and
			// likewise in musicClips, must be unique.
			_generalSoundsDic = nonRunningSfxClips.ToDictionary(a => a.name, a =>
			                                                               {
			                                                               	var audioSource = createChildAudioSource(a.name);
			                                                               	audioSource.clip = a;
			                                                               	return CustomAudioSource.CreateCustomAudioSource(audioSource);
			                                                               });
			_generalMusicDic = musicClips.ToDictionary(a => a.name, a =>
			                                                        {
			                                                        	var audioSource = createChildAudioSource(a.name);
			                                                        	audioSource.clip = a;
			                                                        	return CustomAudioSource.CreateCustomAudioSource(audioSource);
			                                                        });

			
			// FirstOrDefault gives null when a clip is absent, and InitRunningSfx reads clip.name,
			// so both running clips must be present in soundClips.
			_topbarMoneyUpEffect = InitRunningSfx(soundClips.FirstOrDefault(a => a.name == "topbar_money_up"), TopbarMoneyUpMaxSounds);
			_generalMoneyUpEffect = InitRunningSfx(soundClips.FirstOrDefault(a => a.name == "general_money_up"), GeneralMoneyUpMaxSounds);
		}

		private RunningSoundEffect InitRunningSfx(AudioClip clip, int soundsCount)
		{
			// All of the effect's sources sit on this one GameObject named after the clip.
			// Ordinary clips instead each get their own child from createChildAudioSource.
			var soundObject = new GameObject(clip.name);
			soundObject.transform.parent = transform;
			
			IList<CustomAudioSource> sources = new List<CustomAudioSource>();
			for (int i = 0; i < soundsCount; i++)
			{
				var audioSource = soundObject.AddComponent<AudioSource>();
				audioSource.clip = clip;
				sources.Add(CustomAudioSource.CreateCustomAudioSource(audioSource));
			}

			var effect = new RunningSoundEffect(sources);
			return effect;
		}

		private void OnGeneralSoundEvent(GeneralPlaySoundPayload generalSoundPayload)
		{
			// Both play and stop requests are ignored while sound is off.
			if(!IsSoundOn)
				return;

			string soundToPlay = generalSoundPayload.SoundToPlay;
			if (generalSoundPayload.IsPlaySound)
			{
				CustomAudioSource soundToPlayData;
				switch (soundToPlay)
				{
					case "topbar_money_up":
						soundToPlayData = _topbarMoneyUpEffect.NextAudioSource();
						break;
					case "general_money_up":
						soundToPlayData = _generalMoneyUpEffect.NextAudioSource();
						break;
					default:
						// A play request for a name that is neither running nor in the dictionary
						// is dropped without error.
						if(!_generalSoundsDic.ContainsKey(soundToPlay))
							return;
						soundToPlayData = _generalSoundsDic[soundToPlay];
						break;
				}
				PlayAudioSource(soundToPlayData, true, generalSoundPayload.IsLoop, generalSoundPayload.FadeMillis, generalSoundPayload.Volume);
			}
			else
			{
				// Stop requests are looked up only in the ordinary dictionary, so the name must be
				// a key there. They always pass volume 1.0.
				CustomAudioSource soundToStopData = _generalSoundsDic[soundToPlay];
				PlayAudioSource(soundToStopData, false, false, generalSoundPayload.FadeMillis, 1.0f);
			}
		}

		private void OnGeneralPlayMusicPayload(GeneralPlayMusicPayload generalPlayMusicPayload)
		{
			if(!IsMusicOn)
				return;

			var musicToPlay = generalPlayMusicPayload.MusicToPlay;
			// The indexer throws if the name is not a key of the music dictionary.
			var musicToPlayData = _generalMusicDic[musicToPlay];
			// Here IsPlaySound itself selects play or stop, where the sound handler branches on it
			// instead.
			PlayAudioSource(musicToPlayData, generalPlayMusicPayload.IsPlaySound, generalPlayMusicPayload.IsLoop, generalPlayMusicPayload.FadeMillis, generalPlayMusicPayload.Volume);
		}

		protected override void SwitchMusicOnOff(bool isOn)
		{
			base.SwitchMusicOnOff(isOn);
			// The new choice is stored in the resolved local settings after the base class applies
			// it.
			var localSettings = Resolve<ILocalSoundSettings>();
			localSettings.IsMusicOn = isOn;
		}

		protected override void SwitchSoundOnOff(bool isOn)
		{
			base.SwitchSoundOnOff(isOn);
			var localSettings = Resolve<ILocalSoundSettings>();
			localSettings.IsSoundOn = isOn;
		}

		protected override void OnStopAllSfx()
		{
			// Running-effect sources are not in this dictionary, so they are not stopped here.
			StopAllAudioSources(_generalSoundsDic.Values);
		}

		protected override void OnStopAllMusic()
		{
			StopAllAudioSources(_generalMusicDic.Values);
		}

		/// <summary>
		/// This manager starts no background music; music plays only through
		/// GeneralPlayMusicPayload.
		/// </summary>
		protected override void PlayBackgroundMusic()
		{
			//nop
		}
	}
}
