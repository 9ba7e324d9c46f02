/*
 * Carries the name of a lobby sound to play. The play, loop, fade and volume options go straight
 * to BasePlaySoundPayload, and the name cannot change after construction.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class LobbyPlaySoundPayload : BasePlaySoundPayload
    {
        public LobbyPlaySoundPayload(string soundToPlay, bool isPlaySound = true, bool isLoop = false,
            uint fadeMillis = 0, float volume = 1f)
            : base(isPlaySound, isLoop, fadeMillis, volume)
        {
            SoundToPlay = soundToPlay;
        }

        public string SoundToPlay { get; private set; }
    }
}
