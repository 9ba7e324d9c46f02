/*
 * Carries a sound for a special slot machine. The soundName argument becomes SoundToPlay, and only
 * the play, loop and fade options reach BasePlaySoundPayload, with no volume.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class SpecialSlotMachinePlaySoundPayload : BasePlaySoundPayload
    {
        public SpecialSlotMachinePlaySoundPayload(string soundName, bool isPlaySound = true, bool isLoop = false,
            uint fadeMillis = 0) : base(isPlaySound, isLoop, fadeMillis)
        {
            SoundToPlay = soundName;
        }

        public string SoundToPlay { get; private set; }
    }
}
