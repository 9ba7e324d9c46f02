/*
 * Carries the name of a lobby music track to play. The play, loop, fade-in-milliseconds and volume
 * options pass unchanged to BasePlaySoundPayload, and the name is fixed once constructed.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class LobbyPlayMusicPayload : BasePlaySoundPayload
    {
        public LobbyPlayMusicPayload(string musicToPlay, bool isPlaySound = true, bool isLoop = false,
            uint fadeMillis = 0, float volume = 1f)
            : base(isPlaySound, isLoop, fadeMillis, volume)
        {
            MusicToPlay = musicToPlay;
        }

        public string MusicToPlay { get; private set; }
    }
}
