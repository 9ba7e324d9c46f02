using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts
{
    /// <summary>
    /// This class represents animation trigger keys constants.
    /// </summary>
    public static class FlowerAnimationTriggerKeys
    {
        /// <summary>
        /// Trigger key for transiting animation state to blinking state.
        /// Trriger key is used for winning flowers blinking.
        /// </summary>
        public const String GoToBlinkingStateTriggerKey = "GoToBlinkStateTrigger";
        
        /// <summary>
        /// Trigger key for transiting animation state to idle state.
        /// </summary>
        public const String GoToIdleStateTriggerKey = "GoToIdleStateTrigger";

        /// <summary>
        /// Trigger key for transiting animation state to laughing state.
        /// </summary>
        public const String GoToLaughStateTriggerKey = "GoToLaughStateTrigger";
    }
}
