using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    /// <summary>
    /// Carries a slot bonus sound key. IsMusic marks whether the key names music rather than a
    /// sound. Without flags the key plays once as a sound.
    /// </summary>
    public class SlotBonusPlaySoundPayload : BasePlaySoundPayload
    {
        public SlotBonusPlaySoundPayload(string soundKey, bool isMusic = false, bool isPlaySound = true, bool isLoop = false,
            uint fadeMillis = 0, bool isPersistable = false)
            : base(isPlaySound, isLoop, fadeMillis)
        {
            SoundKey = soundKey;
            IsMusic = isMusic;
            IsPersistable = isPersistable;
        }

        public string SoundKey { get; private set; }
        public bool IsMusic { get; private set; }

        /// <summary>
        /// Asked by sounds that should play to their end whatever else plays.
        /// </summary>
        public bool IsPersistable { get; private set; }
    }
}
