/*
 * String keys for the Swords of Glory bonus sounds, used in sound payloads for background, appear,
 * hit, lose, win and return clips.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.SwordsOfGloryBonusLevel.Scripts
{
    public class SwordsOfGloryBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLose = "bonus_lose";
        public const string BonusHitLose = "bonus_hit_lose";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
        public const string Appear = "bonus_appear";
        public const string Return = "bonus_return";
    }
}
