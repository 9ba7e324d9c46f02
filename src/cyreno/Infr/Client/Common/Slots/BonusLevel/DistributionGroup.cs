using System;

namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    /// <summary>
    /// A range of win values, From to To inclusive. Share is how often the group is drawn against
    /// the others. FixedCount caps the number of results the group may hold; a negative value
    /// leaves it open.
    /// </summary>
    public class DistributionGroup
    {
        private static readonly Random Randomizer = new Random();

        public DistributionGroup(int from, int to, double share, int fixedCount)
        {
            From = from;
            To = to;
            Share = share;
            FixedCount = fixedCount;
        }

        public int From { get; private set; }

        public int To { get; private set; }

        public double Share { get; private set; }

        public int FixedCount { get; private set; }

        /// <summary>
        /// False when FixedCount is negative, so the group takes any number of results.
        /// </summary>
        public bool IsCountFixed
        {
            get { return FixedCount >= 0; }
        }

        /// <summary>
        /// A value from From to To, both included.
        /// </summary>
        public int GetRandomNumberWithin()
        {
            return Randomizer.Next(From, To + 1);
        }

        /// <summary>
        /// Whether the value lies in From..To.
        /// </summary>
        public bool Contains(int value)
        {
            return value >= From && value <= To;
        }
    }
}
