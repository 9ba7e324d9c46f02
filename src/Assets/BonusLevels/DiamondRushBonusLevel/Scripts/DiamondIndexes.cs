namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts
{
    /// <summary>
    /// This class contains all used in unity diamond indexes.
    /// You should use only this indexes for diamond controls.
    /// </summary>
    public static class DiamondIndexes
    {
        /// <summary>
        /// Zero-based and contiguous from 0 to 4, so the five diamonds can index an array directly.
        /// </summary>
        public const int Blue = 0;
        public const int Green = 1;
        public const int Orange = 2;
        public const int Pink = 3;
        public const int White = 4;
        
    }
}
