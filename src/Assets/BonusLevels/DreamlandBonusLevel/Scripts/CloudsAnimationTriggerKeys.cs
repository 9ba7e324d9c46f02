using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts
{
    /// <summary>
    /// Represents all animation crucial trigger key constants for cloud animations.
    /// </summary>
    public static class CloudsAnimationTriggerKeys
    {
        /// <summary>
        /// Trigger key for transition cloud animation to idle before flight state.
        /// </summary>
        public const String GoToIdleStateTriggerKey = "GoToCloudIdleBeforeFlightStateTrigger";

        /// <summary>
        /// Trigger key for transition cloud anmation to idle before flight (from center of the screen) state.
        /// </summary>
        public const String GoToCenterIdleStateTriggerKey = "GoToCloudCenterIdleBeforeFlightTrigger";

        /// <summary>
        /// Trigger key for transiting cloud animation to cloud flight to its place state.
        /// </summary>
        public const String GoToToPlaceCloudFlightTriggerKey = "GoToToPlaceCloudFlightStateTrigger";

        /// <summary>
        /// Trigger key for transiting cloud animation to cloud disapear state.
        /// </summary>
        public const String GoToDisappearStateTriggerKey = "GoToDisappearStateTrigger";

        /// <summary>
        /// Trigger key for transiting cloud animation to cloud explosion state.
        /// </summary>
        public const String GoToExplodeStateTriggerKey = "GoToExplodeStateTrigger";

        /// <summary>
        /// Trigger key for transiting cloud animation to default state.
        /// </summary>
        public const String GoToDefaultIdleStateTriggerKey = "GoToDefaultIdleStateTrigger";

        /// <summary>
        /// Trigger key for transiting cloud animation to place from the center state.
        /// </summary>
        public const String GoToPlaceFromCenterStateTriggerKey = "GoToPlaceFromCenterCloudsFlightStateTrigger";
    }
}
