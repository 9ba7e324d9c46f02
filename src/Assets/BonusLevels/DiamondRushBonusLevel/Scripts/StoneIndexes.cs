namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts
{
    /// <summary>
    /// This class contains id's for all stone indexes.
    /// You must use this indexes for mapping with particular stones.
    /// </summary>
    public static class StoneIndexes
    {
        /// <summary>
        /// Zero-based and contiguous from 0 to 3, covering four stone variants.
        /// </summary>
        public const int First = 0;
        public const int Second = 1;
        public const int Third = 2;
        public const int Fourth = 3;
    }
}
