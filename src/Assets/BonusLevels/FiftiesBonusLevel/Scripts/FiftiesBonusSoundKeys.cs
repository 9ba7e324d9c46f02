/*
 * String keys for the Fifties bonus sounds, passed in sound payloads to choose the background,
 * lose and three win clips.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.FiftiesBonusLevel.Scripts
{
    public class FiftiesBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLose = "bonus_lose";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
    }
}
