/*
 * Animator trigger names for the Rock Hero smasher character, one set for each of the three
 * guitars.
 */
using System;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    public static class RockHeroBonusAnimationTriggers
    {
        /// <summary>
        /// For each guitar number 1 to 3 there is a win smash and a loss smash trigger; the string
        /// suffix is spelled "Loose".
        /// </summary>
        public const String GoToSmashingWithGuitar1WinAnimation = "Trigger_Smasher_G_1_Win";
        public const String GoToSmashingWithGuitar1LooseAnimation = "Trigger_Smasher_G_1_Loose";
        public const String GoToSmashingWithGuitar2WinAnimation = "Trigger_Smasher_G_2_Win";
        public const String GoToSmashingWithGuitar2LooseAnimation = "Trigger_Smasher_G_2_Loose";
        public const String GoToSmashingWithGuitar3WinAnimation = "Trigger_Smasher_G_3_Win";
        public const String GoToSmashingWithGuitar3LooseAnimation = "Trigger_Smasher_G_3_Loose";
        /// <summary>
        /// The idle triggers follow the same guitar numbering as the smash triggers above.
        /// </summary>
        public const String GoToIdleWithGuitar1Animation = "Trigger_Idle_G_1";
        public const String GoToIdleWithGuitar2Animation = "Trigger_Idle_G_2";
        public const String GoToIdleWithGuitar3Animation = "Trigger_Idle_G_3";
    }
}
