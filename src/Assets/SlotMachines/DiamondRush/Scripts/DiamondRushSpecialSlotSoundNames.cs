using System;

namespace cyreno.SlotsClub.Assets.SlotMachines.DiamondRush.Scripts
{
    /// <summary>
    /// This static class contains all sound adressess of special slot machine.
    /// </summary>
    public static class DiamondRushSpecialSlotSoundNames
    {
        /// <summary>
        /// Constant name and key differ: JackpotMiniWin maps to the key jackpot.
        /// </summary>
        public const String JackpotMiniWin = "jackpot";
        public const String DiamondFly = "diamond_fly";
    }
}
