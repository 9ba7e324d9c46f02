/*
 * Carries a slot machine music name. Unlike the lobby payloads it takes no volume, passing only
 * the play, loop and fade options to BasePlaySoundPayload.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class SlotMachinePlayMusicPayload : BasePlaySoundPayload
    {
        public SlotMachinePlayMusicPayload(string musicToPlay, bool isPlaySound = true, bool isLoop = false,
            uint fadeMillis = 0) : base(isPlaySound, isLoop, fadeMillis)
        {
            MusicToPlay = musicToPlay;
        }

        public string MusicToPlay { get; private set; }
    }
}
