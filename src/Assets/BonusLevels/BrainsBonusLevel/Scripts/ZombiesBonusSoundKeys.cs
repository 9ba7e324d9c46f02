/*
 * String keys for the zombie bonus sounds, passed as the first argument of
 * SlotBonusPlaySoundPayload. ZombiesBonusManager publishes Background, ZombiesRising, BonusLose
 * and the two load keys.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.BrainsBonusLevel.Scripts
{
    public class ZombiesBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLose = "bonus_lose";
        public const string BonusShot1 = "bonus_shot1";
        public const string BonusShot2 = "bonus_shot2";
        public const string BonusShot3 = "bonus_shot3";
        public const string BonusKill = "bonus_kill";
        public const string CockingShotgun = "cocking_shotgun";
        public const string ZombiesRising = "bonus_rising";
        public const string OpenBox = "open_box";
        public const string BonusLoad1 = "bonus_load1";
        public const string BonusLoad2 = "bonus_load2";
    }
}
