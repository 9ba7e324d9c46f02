/*
 * Gathers the Sherwood bonus sound keys as string constants. SherwoodBonusManager publishes the
 * same texts as string literals rather than through these constants, so editing a value here
 * leaves the manager's sounds unchanged and the two must be kept matching by hand.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.SherwoodCatsBonusLevel.Scripts
{
    public class SherwoodBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLose = "bonus_lose";
        public const string BonusLoseEnd = "bonus_lose_end";
        public const string BonusWin = "bonus_win";
        public const string BonusWinAll = "bonus_win_all";
        public const string BonusWinEnd = "bonus_win_end";
        public const string BonusNewLocation = "bonus_new_location";
        public const string BonusHorsesLoop = "bonus_horses_loop";
        public const string BonusTowersLoop = "bonus_towers_loop";
        public const string ChoseBow = "chose_bow";
        public const string ShotTarget = "shot_target";
        public const string CarriageGold = "carriage_gold";
        public const string CarriageNoGold = "carriage_no_gold";
        public const string TowerWin = "tower_win";
    }
}
