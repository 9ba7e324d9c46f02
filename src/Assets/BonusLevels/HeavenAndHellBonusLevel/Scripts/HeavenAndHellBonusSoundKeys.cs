/*
 * Sound name keys for the Heaven and Hell bonus level, covering the demon choice, its win or lose
 * result, demon effects and level end.
 */
using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.HeavenAndHellBonusLevel.Scripts
{
    public static class HeavenAndHellBonusSoundKeys
    {
        public const String Background = "background";
        public const String DeamonChoosen = "bonus_choose";
        /// <summary>
        /// Win and lose share the demon-choice prefix in code but use the generic bonus_win and
        /// bonus_lose keys.
        /// </summary>
        public const String DeamonChoosenWin = "bonus_win";
        public const String DeamonChoosenLose = "bonus_lose";
        public const String DeamonRoar = "bonus_monster_roar";
        public const String DeamonArrived = "deamon_arrived";
        public const String DeamonPoof = "deamon_poof";
        public const String BonusLevelEnd = "bonus_level_end";
    }
}
