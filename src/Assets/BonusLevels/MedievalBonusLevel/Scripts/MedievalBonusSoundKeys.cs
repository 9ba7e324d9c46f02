/*
 * Sound-key constants for the catapult bonus round: background music, three win sounds and three
 * launch wooshes picked at random, and the cue played on each tower click.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts
{
    public class MedievalBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
        public const string BonusWoosh1 = "bonus_woosh1";
        public const string BonusWoosh2 = "bonus_woosh2";
        public const string BonusWoosh3 = "bonus_woosh3";
        public const string Yeah = "bonus_yeah";
    }
}
