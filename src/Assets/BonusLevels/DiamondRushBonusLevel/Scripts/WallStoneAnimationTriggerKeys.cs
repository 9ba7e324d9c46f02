/*
 * Holds the animator trigger name that sends a wall stone into its explosion state.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts
{
    public static class WallStoneAnimationTriggerKeys
    {
        public const string ExplosionStateTriggerKey = "GoToExplosionStateTrigger";
    }
}
