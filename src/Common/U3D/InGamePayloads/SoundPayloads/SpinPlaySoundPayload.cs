using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    /// <summary>
    /// Starts the reel spinning sound. The sound manager picks one of its spin variants itself,
    /// so the payload names no sound.
    /// </summary>
    public class SpinPlaySoundPayload : BasePlaySoundPayload
    {
        public SpinPlaySoundPayload(bool isPlaySound = true, bool isLoop = false, uint fadeMillis = 0u)
            : base(isPlaySound, isLoop, fadeMillis)
        {
        }
    }
}
