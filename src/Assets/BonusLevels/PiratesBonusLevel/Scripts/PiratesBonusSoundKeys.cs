/*
 * Sound keys for the pirates bonus payloads: a background sound, one lose sound and three win
 * variants picked at random.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.PiratesBonusLevel.Scripts
{
    public class PiratesBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLose = "bonus_lose";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
    }
}
