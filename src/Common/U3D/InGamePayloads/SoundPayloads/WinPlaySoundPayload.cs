using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    /// <summary>
    /// Plays a win sound. The sound manager picks one of its win variants at random.
    /// </summary>
    public class WinPlaySoundPayload : BasePlaySoundPayload
    {
        public WinPlaySoundPayload(bool isPlaySound = true, bool isLoop = false, uint fadeMillis = 0u)
            : base(isPlaySound, isLoop, fadeMillis)
        {
        }
    }
}
