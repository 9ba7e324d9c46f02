/*
 * Sound-key constants for the beetle bonus round: background music, the lose and lose-end cues,
 * three win sounds picked at random, and the wings sound.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.JewelOfTheNileBonusLevel.Scripts
{
    public class EgyptBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLose = "bonus_lose";
        public const string BonusLoseEnd = "bonus_lose_end";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
        public const string Wings = "bonus_wings";
    }
}
