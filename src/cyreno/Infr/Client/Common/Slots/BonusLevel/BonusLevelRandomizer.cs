/*
 * Holds luck and click-range settings for a bonus level and turns them into a click count. The
 * current luck's position between MinLuck and MaxLuck is mapped linearly onto
 * MinClicks..MaxClicks, a random spread is added that is capped so it cannot push past either end,
 * and the result is clamped. The three GetClicksCount overloads share this math and differ in
 * where the random factor and bounds come from. The two that take a factor also pass the count
 * through CullSteps, so each click is worth at least a minimum share of TotalWon. Subclasses reuse
 * the shared generator and the range helpers.
 */
using System;

namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    public abstract class BonusLevelRandomizer
    {
        public double CurrentLuck;
        protected int MaxClicks;
        public int MaxLuck;
        protected int MinClicks;
        protected int MinLuck;

        /// <summary>
        /// One generator per instance, created in the constructor and also used by subclasses for
        /// their draws.
        /// </summary>
        protected System.Random RandomFactorRandomizer;

        public double TotalWon;

        protected BonusLevelRandomizer(
            int minLuck, int maxLuck,
            double currentLuck,
            int minClicksCount, int maxClicksCount,
            double totalWon)
        {
            MinLuck = minLuck;
            MaxLuck = maxLuck;
            CurrentLuck = currentLuck;
            MinClicks = minClicksCount;
            MaxClicks = maxClicksCount;

            TotalWon = totalWon;

            RandomFactorRandomizer = new System.Random();
        }

        /// <summary>
        /// Floors a uniform draw from [min, max), so for -3.5 and 4.5 it returns an integer from -4
        /// to 4.
        /// </summary>
        protected virtual int GetRandomMinMaxInt(double min, double max)
        {
            return (int) Math.Floor(RandomFactorRandomizer.NextDouble()*(max - min) + min);
        }

        /// <summary>
        /// Adds 1 to max because Random.Next excludes its upper bound, which makes both ends
        /// reachable.
        /// </summary>
        protected virtual int GetRandomMinMaxInt(int min, int max)
        {
            var result = RandomFactorRandomizer.Next(min, max + 1);
            return result;
        }

        /// <summary>
        /// Uniform value in [min, max) narrowed to float, without rounding.
        /// </summary>
        protected virtual float GetRandomMinMaxFloat(double min, double max)
        {
            return (float) (RandomFactorRandomizer.NextDouble()*(max - min) + min);
        }

        public virtual int GetClicksCount()
        {
            // Example: luck 50 in 0..100 with clicks 2..10 gives a 0.5 position and a centre of 6.
            var luckRange = MaxLuck - MinLuck;
            var percentageInLuckRange = (CurrentLuck - MinLuck)/luckRange;

            var clicksRange = MaxClicks - MinClicks;
            var result = MinClicks + percentageInLuckRange*clicksRange;

            // The same draw is used for both directions, and each direction is then capped on its
            // own.
            var topRandomFactor = RandomFactorRandomizer.NextDouble();
            var bottomRandomFactor = topRandomFactor;

            var additionInForMinToValue = MaxClicks - result;
            var additionInForValueToMax = result - MinClicks;

            // If the upward spread would exceed the headroom to MaxClicks, the factor is shrunk to
            // exactly that headroom; with a centre of 6 and a draw of 0.8, 6.4 exceeds 4 and the
            // factor becomes 0.5. The downward factor is capped the same way against the distance
            // to MinClicks.
            var remindSpaceInMaxFor = clicksRange*topRandomFactor;
            if (remindSpaceInMaxFor > additionInForMinToValue)
                topRandomFactor = additionInForMinToValue/clicksRange;

            var remindSpaceInMinFor = clicksRange*bottomRandomFactor;
            if (remindSpaceInMinFor > additionInForValueToMax)
                bottomRandomFactor = additionInForValueToMax/clicksRange;

            // The 0.5 shifts move the flooring range so the offset is roughly centred; in the
            // example the offset is an integer from -4 to 4, giving 2 to 10 clicks before the
            // clamp.
            var fixedResult =
                Math.Round(result + GetRandomMinMaxInt(-(clicksRange*bottomRandomFactor) + 0.5,
                    clicksRange*topRandomFactor + 0.5));

            // The clamp keeps the result within MinClicks..MaxClicks whatever the rounding did.
            if (fixedResult > MaxClicks)
                fixedResult = MaxClicks;
            else if (fixedResult < MinClicks)
                fixedResult = MinClicks;

            return (int) fixedResult;
        }

        /// <summary>
        /// Same mapping as GetClicksCount() but with a caller-chosen factor and a float offset that
        /// Math.Round settles. A final CullSteps against TotalWon follows, so the result can fall
        /// below MinClicks.
        /// </summary>
        public virtual int GetClicksCount(double randomFactor)
        {
            var luckRange = MaxLuck - MinLuck;
            var percentageInLuckRange = (CurrentLuck - MinLuck)/luckRange;

            var clicksRange = MaxClicks - MinClicks;
            var result = MinClicks + percentageInLuckRange*clicksRange;

            var topRandomFactor = randomFactor;
            var bottomRandomFactor = randomFactor;

            var additionInForMinToValue = MaxClicks - result;
            var additionInForValueToMax = result - MinClicks;

            var remindSpaceInMaxFor = clicksRange*topRandomFactor;
            if (remindSpaceInMaxFor > additionInForMinToValue)
                topRandomFactor = additionInForMinToValue/clicksRange;

            var remindSpaceInMinFor = clicksRange*bottomRandomFactor;
            if (remindSpaceInMinFor > additionInForValueToMax)
                bottomRandomFactor = additionInForValueToMax/clicksRange;

            var fixedResult =
                Math.Round(result + GetRandomMinMaxFloat(-(clicksRange*bottomRandomFactor) + 0.5,
                    clicksRange*topRandomFactor + 0.5));

            if (fixedResult > MaxClicks)
                fixedResult = MaxClicks;
            else if (fixedResult < MinClicks)
                fixedResult = MinClicks;

            return CullSteps((int) fixedResult, TotalWon);
        }

        /// <summary>
        /// Takes the luck and click bounds as arguments instead of the fields; only TotalWon is
        /// still read from the instance, for the CullSteps step.
        /// </summary>
        public virtual int GetClicksCount(int minLuck, int maxLuck, double currentLuck, int minClicks,
            int maxClicks, double randomFactor)
        {
            var luckRange = maxLuck - minLuck;
            var percentageInLuckRange = (currentLuck - minLuck)/luckRange;

            var clicksRange = maxClicks - minClicks;
            var result = minClicks + percentageInLuckRange*clicksRange;

            var topRandomFactor = randomFactor;
            var bottomRandomFactor = randomFactor;

            var additionInForMinToValue = maxClicks - result;
            var additionInForValueToMax = result - minClicks;

            var remindSpaceInMaxFor = clicksRange*topRandomFactor;
            if (remindSpaceInMaxFor > additionInForMinToValue)
                topRandomFactor = additionInForMinToValue/clicksRange;

            var remindSpaceInMinFor = clicksRange*bottomRandomFactor;
            if (remindSpaceInMinFor > additionInForValueToMax)
                bottomRandomFactor = additionInForValueToMax/clicksRange;

            var fixedResult =
                Math.Round(result + GetRandomMinMaxFloat(-(clicksRange*bottomRandomFactor) + 0.5,
                    clicksRange*topRandomFactor + 0.5));

            if (fixedResult > maxClicks)
                fixedResult = maxClicks;
            else if (fixedResult < minClicks)
                fixedResult = minClicks;

            return CullSteps((int) fixedResult, TotalWon);
        }

        /// <summary>
        /// Lowers the click count one at a time until each click would be worth at least minCull,
        /// never going below 1. For sum 10 and 5 clicks the averages 2, 2.5 and 3.33 are too small,
        /// so 2 clicks (5 each) are returned; a count already at 1 or below comes back unchanged.
        /// </summary>
        public static int CullSteps(int clicks, double sum, int minCull = 4)
        {
            for (; sum / clicks < minCull && clicks > 1; clicks--)
            {
            }

            return clicks;
        }
    }
}
