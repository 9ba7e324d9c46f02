/*
 * String keys for the Christmas bonus sounds, used by ChristmasBonusManager and GiftBoxManager.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.ChristmasBonusLevel.Scripts
{
    public class ChristmasBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLose = "bonus_lose";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
    }
}
