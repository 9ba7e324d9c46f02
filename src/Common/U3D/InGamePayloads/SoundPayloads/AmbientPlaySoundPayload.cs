using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class AmbientPlaySoundPayload : BasePlaySoundPayload
    {
        /// <summary>
        /// Always uses volume 1, since no volume is passed to the base.
        /// </summary>
        public AmbientPlaySoundPayload(bool isPlaySound = true, bool isLoop = false, uint fadeMillis = 0u) : base(isPlaySound, isLoop, fadeMillis)
        {
        }
    }
}
