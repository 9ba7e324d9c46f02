/*
 * Holds the animator trigger name that moves the pickaxe into its wall-stone hit animation.
 */
using System;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts
{
    public static class PickaxeAnimationTriggerKeys
    {
        public const String TransiteToHitWallStoneAnimation = "TransiteToHitWallStoneAnimationTrigger";
    }
}
