/*
 * Sound name keys used by the Dreamland bonus level to pick clips.
 */
using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts
{
    public static class DreamlandBonusLevelSoundKeys
    {
        public const String Background = "background";
        public const String MashroomOpened = "bonus_mushroom";
        /// <summary>
        /// The checkpoint event reuses the smoke sound key.
        /// </summary>
        public const String Checkpoint = "bonus_smoke";
        /// <summary>
        /// The five flower sounds map in order to the numbered keys bonus_win1 through bonus_win5.
        /// </summary>
        public const String FlowerBlue = "bonus_win1";
        public const String FlowerDeisy = "bonus_win2";
        public const String FlowerLion = "bonus_win3";
        public const String FlowerPurple = "bonus_win4";
        public const String FlowerRose = "bonus_win5";
        public const String GameOver = "bonus_lose";
        public const String Triplet = "bonus_win_triplet";
    }
}
