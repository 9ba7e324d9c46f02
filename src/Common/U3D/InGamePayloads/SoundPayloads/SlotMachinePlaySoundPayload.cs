/*
 * Carries a slot machine sound. The constructor's soundType argument is exposed as SoundToPlay,
 * and the play, loop and fade options go to BasePlaySoundPayload.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class SlotMachinePlaySoundPayload : BasePlaySoundPayload
    {
        public SlotMachinePlaySoundPayload(string soundType, bool isPlaySound = true, bool isLoop = false,
            uint fadeMillis = 0) : base(isPlaySound, isLoop, fadeMillis)
        {
            SoundToPlay = soundType;
        }

        public string SoundToPlay { get; private set; }
    }
}
