using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    /// <summary>
    /// Plays the landing sound of a reel. The sound manager takes its stop sounds in turn, so
    /// the payload names no sound.
    /// </summary>
    public class StopReelPlaySoundPayload : BasePlaySoundPayload
    {
        public StopReelPlaySoundPayload(bool isPlaySound = true, bool isLoop = false, uint fadeMillis = 0u)
            : base(isPlaySound, isLoop, fadeMillis)
        {
        }
    }
}
