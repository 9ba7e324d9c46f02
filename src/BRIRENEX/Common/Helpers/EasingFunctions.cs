using System;
using System.Collections.Generic;

namespace BRIRENEX.Common.Helpers
{
    /// <summary>
    /// Easing curves as (time, start, end, duration) =&gt; value. The value runs from start at
    /// time 0 to end at time duration, and stays at end after it.
    /// </summary>
    public static class EasingFunctions
    {
        public static readonly IDictionary<EasingFunctionType, Func<float, long, long, float, float>> EasingFuncByType =
            new Dictionary<EasingFunctionType, Func<float, long, long, float, float>>
            {
                { EasingFunctionType.Linear, Linear },
                { EasingFunctionType.ExponentialOut, ExponentialOut }
            };

        public static float Linear(float time, long start, long end, float duration)
        {
            return start + (end - start) * GetProgress(time, duration);
        }

        /// <summary>
        /// Fast at first, slowing down towards the end: 1 - 2^(-10 p) of the way at progress p.
        /// </summary>
        public static float ExponentialOut(float time, long start, long end, float duration)
        {
            var progress = GetProgress(time, duration);
            var eased = progress >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * progress);
            return start + (end - start) * eased;
        }

        /// <summary>
        /// time / duration kept within 0..1; a duration of 0 or less counts as already done.
        /// </summary>
        private static float GetProgress(float time, float duration)
        {
            if (duration <= 0f)
            {
                return 1f;
            }

            return Math.Max(0f, Math.Min(1f, time / duration));
        }
    }
}
