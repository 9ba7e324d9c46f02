/*
 * Gathers the Scrapyard bonus sound keys as string constants. The manager in this level publishes
 * the same texts as string literals instead of reading these constants, so changing a value here
 * does not change what it plays.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.ScrapyardJungleBonusLevel.Scripts
{
    public class ScrapyardBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLoseOhNo = "bonus_lose_ohno";
        public const string BonusLoseFall = "bonus_lose_fall";
        public const string BonusLoseWings = "bonus_lose_wings";
        public const string BonusLoseEnd = "bonus_lose_end";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
        public const string BonusPop1 = "bonus_pop1";
        public const string BonusPop2 = "bonus_pop2";
        public const string BonusPop3 = "bonus_pop3";
        public const string BonusSuck = "bonus_suck";
        public const string BonusChoose = "bonus_choose";
    }
}
