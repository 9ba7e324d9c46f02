using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    /// <summary>
    /// Stops every reel spinning sound, fading out over FadeMillis.
    /// </summary>
    public class SpinStopSoundPayload : BasePlaySoundPayload
    {
        public SpinStopSoundPayload(bool isPlaySound = false, bool isLoop = false, uint fadeMillis = 0u)
            : base(isPlaySound, isLoop, fadeMillis)
        {
        }
    }
}
