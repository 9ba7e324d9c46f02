namespace cyreno.SlotsClub.Assets.BonusLevels.VikingsBonusLevel.Scripts
{
    /// <summary>
    /// Vikings bonus level sound keys
    /// </summary>
    public class VikingsBonusSoundKeys
    {
        /// <summary>
        /// Background of the Vikings bonus level
        /// </summary>
        public const string Background = "background";

        /// <summary>
        /// Vikings open box button sound
        /// </summary>
        public const string OpenBox = "bonus_box_open";

        /// <summary>
        /// Vikings bonus win 1 sound
        /// </summary>
        public const string BonusWin1 = "bonus_win1";

        /// <summary>
        /// Vikings bonus win 2 sound
        /// </summary>
        public const string BonusWin2 = "bonus_win2";

        /// <summary>
        /// Vikings bonus win 3 sound
        /// </summary>
        public const string BonusWin3 = "bonus_win3";

        /// <summary>
        /// Vikings bonus lose sound
        /// </summary>
        public const string BonusLose = "bonus_lose";

        /// <summary>
        /// Bonus row sound
        /// </summary>
        public const string Row = "bonus_row";

        /// <summary>
        /// Sound of bubbles
        /// </summary>
        public const string Bubbles = "bonus_bubbles";
    }
}
