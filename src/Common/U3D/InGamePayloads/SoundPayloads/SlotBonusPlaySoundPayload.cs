using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    /// <summary>
    /// Carries a slot bonus sound key. IsMusic marks whether the key names music rather than a
    /// sound. Every flag must be passed.
    /// </summary>
    public class SlotBonusPlaySoundPayload : BasePlaySoundPayload
    {
        public SlotBonusPlaySoundPayload(string soundKey, bool isMusic, bool isPlaySound, bool isLoop, uint fadeMillis = 0)
            : base(isPlaySound, isLoop, fadeMillis)
        {
            SoundKey = soundKey;
            IsMusic = isMusic;
        }

        public string SoundKey { get; private set; }
        public bool IsMusic { get; private set; }
    }
}
