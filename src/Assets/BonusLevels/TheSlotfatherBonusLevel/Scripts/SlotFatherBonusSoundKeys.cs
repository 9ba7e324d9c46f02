namespace cyreno.SlotsClub.Assets.BonusLevels.TheSlotfatherBonusLevel.Scripts
{
    /// <summary>
    /// SlotFather bonus level sound keys
    /// </summary>
    public class SlotFatherBonusSoundKeys
    {
        /// <summary>
        /// Background of the SlotFather bonus level
        /// </summary>
        public const string Background = "background";

        /// <summary>
        /// Store loose
        /// </summary>
        public const string ShopLose = "shop_lose";

        /// <summary>
        /// Store win
        /// </summary>
        public const string ShopWin = "shop_win";
        
        /// <summary>
        /// Lose on a car choice
        /// </summary>
        public const string CarLose = "car_lose";

        /// <summary>
        /// Car win
        /// </summary>
        public const string CarWin = "car_win";

        /// <summary>
        /// Mobster sound
        /// </summary>
        public const string Mobster = "gangster";
    }
}
