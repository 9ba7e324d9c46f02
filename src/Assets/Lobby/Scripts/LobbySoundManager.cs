/*
 * Plays lobby sound effects and music from clips assigned in the inspector, keyed by clip name.
 * InitializeSounds gives each clip its own child audio source in one of two dictionaries. The
 * payload handlers look names up there and respect the base class's IsSoundOn and IsMusicOn
 * switches. LobbyChangeMusicPayload lets other code swap in a different source for a music name,
 * and the stop and background-music overrides reuse the same dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using cyreno.SlotsClub.Common.U3D.CommonBase.Sound;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Lobby.Scripts
{
    public class LobbySoundManager : BaseSoundManager
    {
        public AudioClip[] soundClips = null;
        public AudioClip[] musicClips = null;
        private Dictionary<string, CustomAudioSource> _soundsDic = new Dictionary<string, CustomAudioSource>();
        private Dictionary<string, CustomAudioSource> _musicDic = new Dictionary<string, CustomAudioSource>();

        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<LobbyPlaySoundPayload>(OnLobbyPlaySoundPayload, null, true);
            Subscribe<LobbyPlayMusicPayload>(OnLobbyPlayMusicPayload, null, true);
            Subscribe<LobbyChangeMusicPayload>(OnLobbyChangeMusicPayload, null, true);
        }

        private void OnLobbyChangeMusicPayload(LobbyChangeMusicPayload lobbyChangeMusicPayload)
        {
            string lobbyMusicType = lobbyChangeMusicPayload.LobbyMusicType;
            CustomAudioSource audioSource = lobbyChangeMusicPayload.AudioSource;
            // The incoming source is moved under this manager; an existing entry under the same
            // name is replaced and its GameObject destroyed, so one source per name remains.
            audioSource.gameObject.transform.parent = this.transform;
            if (_musicDic.ContainsKey(lobbyMusicType))
            {
                var previousAudioSource = _musicDic[lobbyMusicType];
                _musicDic[lobbyMusicType] = audioSource;
                Destroy(previousAudioSource.gameObject);
            }
            else
            {
                _musicDic.Add(lobbyMusicType, audioSource);
            }
        }

        private void OnLobbyPlaySoundPayload(LobbyPlaySoundPayload lobbyPlaySoundPayload)
        {
            if (!IsSoundOn)
            {
                return;
            }
            string soundToPlay = lobbyPlaySoundPayload.SoundToPlay;
            // The name must be a key from soundClips, since the dictionary indexer throws
            // KeyNotFoundException for an unknown one.
            PlayAudioSource(_soundsDic[soundToPlay], lobbyPlaySoundPayload.IsPlaySound, lobbyPlaySoundPayload.IsLoop);
        }

        private void OnLobbyPlayMusicPayload(LobbyPlayMusicPayload lobbyPlayMusicPayload)
        {
            if (!IsMusicOn)
            {
                return;
            }
            string musicToPlay = lobbyPlayMusicPayload.MusicToPlay;
            // Music names with no entry are ignored.
            if (!_musicDic.ContainsKey(musicToPlay))
            {
                return;
            }

            PlayAudioSource(_musicDic[musicToPlay], lobbyPlayMusicPayload.IsPlaySound, lobbyPlayMusicPayload.IsLoop);
        }

        protected override void InitializeSounds()
        {
            // Rebuilds both dictionaries and drops any entries held before; two clips with the
            // same name make ToDictionary throw ArgumentException.
            _soundsDic = soundClips.ToDictionary(a => a.name, a =>
            {
                var audioSource = createChildAudioSource(a.name);
                audioSource.clip = a;
                return CustomAudioSource.CreateCustomAudioSource(audioSource);
            });

            _musicDic = musicClips.ToDictionary(a => a.name, a =>
            {
                var audioSource = createChildAudioSource(a.name);
                audioSource.clip = a;
                return CustomAudioSource.CreateCustomAudioSource(audioSource);
            });
        }

        protected override void OnStopAllSfx()
        {
            StopAllAudioSources(_soundsDic.Values);
        }

        protected override void OnStopAllMusic()
        {
            StopAllAudioSources(_musicDic.Values);
        }

        protected override void PlayBackgroundMusic()
        {
            // Goes through the same handler, so it does nothing while music is off or when no
            // entry is named lobby_background.
            OnLobbyPlayMusicPayload(new LobbyPlayMusicPayload("lobby_background", true, true, 250, 0.2f));
        }
    }
}
