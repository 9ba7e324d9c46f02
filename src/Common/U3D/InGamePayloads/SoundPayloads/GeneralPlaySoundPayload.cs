using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class GeneralPlaySoundPayload : BasePlaySoundPayload
    {
        /// <summary>
        /// Same defaults as music: play, no loop, no fade, volume 1.
        /// </summary>
        public GeneralPlaySoundPayload(string soundToPlay, bool isPlaySound = true, bool isLoop = false, uint fadeMillis = 0u, float volume = 1f)
            : base(isPlaySound, isLoop, fadeMillis, volume)
        {
            SoundToPlay = soundToPlay;
        }

        public string SoundToPlay { get; private set; }
    }
}
