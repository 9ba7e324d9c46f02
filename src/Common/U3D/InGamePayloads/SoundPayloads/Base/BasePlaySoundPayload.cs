using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base
{
    public class BasePlaySoundPayload : BaseSoundPayload
    {
        /// <summary>
        /// Fade is in milliseconds as a uint, so it cannot be negative; volume defaults to 1 and is
        /// unchecked.
        /// </summary>
        public BasePlaySoundPayload(bool isPlaySound, bool isLoop, uint fadeMillis, float volume = 1f)
        {
            IsPlaySound = isPlaySound;
            IsLoop = isLoop;
            FadeMillis = fadeMillis;
            Volume = volume;
        }

        public bool IsPlaySound { get; private set; }

        public bool IsLoop { get; private set; }

        public uint FadeMillis { get; private set; }

        public float Volume { get; private set; }
    }
}
