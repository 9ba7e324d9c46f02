using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    /// <summary>
    /// This class contains sound name keys for Rock Hero bonus level.
    /// </summary>
    public static class RockHeroBonusSoundKeys
    {
        public const String Background = "background";
        public const String BonusLose = "bonus_lose";
        /// <summary>
        /// bonus_win1 to bonus_win3 give three win sounds, the same key strings Dreamland uses for
        /// three flowers.
        /// </summary>
        public const String BonusWin1 = "bonus_win1";
        public const String BonusWin2 = "bonus_win2";
        public const String BonusWin3 = "bonus_win3";
        public const String BonusChooseGuitar = "bonus_choose_guitar";
    }
}
