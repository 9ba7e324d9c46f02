/*
 * String keys for the kinds of level-up prize, which are matched against prize and bubble type
 * strings, plus a display title for each kind.
 */
namespace cyreno.SlotsClub.Assets.Dialogs.LevelUp.Scripts
{
    public class LevelUpBonusType
    {
        /// <summary>
        /// The switch statements compare these values with the PrizeType strings from the level-up
        /// data, so they must match those strings exactly.
        /// </summary>
        public const string MaxLines = "Lines";
        public const string MaxBet = "BetPerLine";
        public const string MaxMemberBonus = "Bonus";
        public const string MoneyBonus = "Money";
        public const string HourlyBonus = "HourlyBonus";

        public const string MaxLinesTitle = "Max Lines";
        public const string MaxBetTitle = "Max Bet";
        public const string MaxMemberBonusTitle = "Max Member Bonus";
        public const string MoneyBonusMaxLinesTitle = "Level Up Bonus";
        public const string HourlyBonusTitle = "Hourly Bonus";
    }
}
