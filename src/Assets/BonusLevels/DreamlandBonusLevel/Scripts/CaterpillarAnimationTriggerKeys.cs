using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts
{
    /// <summary>
    /// Values must match Animator trigger names exactly; GoToIdleStateTrigger is also the flower
    /// idle trigger name.
    /// </summary>
    public static class CaterpillarAnimationTriggerKeys
    {
        #region Trigger Keys

        /// <summary>
        /// Trigger key for transition caterpillar animation to idle state.
        /// </summary>
        public const String GoToIdleStateTriggerKey = "GoToIdleStateTrigger";

        /// <summary>
        /// Trigger key for transition caterpillar animation to smoke state.
        /// </summary>
        public const String GoToSmokeStateTriggerKey = "GoToSmokeStateTrigger";

        #endregion
    }
}
