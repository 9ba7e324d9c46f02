/*
 * Draws random amounts on a coarse grid. The bounds are divided by the multiplier and truncated,
 * an integer is picked from that range, and it is scaled back; with 250 and 300 at 100 the range
 * is 2 to 3.
 */
using System;

namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    public class CentsRandomizer
    {
        private readonly int _devidedMaxSource;
        private readonly int _devidedMinSource;
        private readonly int _multiplier;
        private readonly Random _rnd = new Random();

        public CentsRandomizer(double minCents, double maxCents, int multiplier = 100)
        {
            _multiplier = multiplier;
            _devidedMinSource = (int) (minCents/_multiplier);
            _devidedMaxSource = (int) (maxCents/_multiplier);
        }

        public double Next()
        {
            // Random.Next excludes the upper bound, so in that example the result is always 200;
            // equal bounds return the lower one.
            var internalValue = _rnd.Next(_devidedMinSource, _devidedMaxSource);
            return internalValue*_multiplier;
        }
    }
}
