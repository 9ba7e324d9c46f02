/*
 * Splits a value into equal parts and gives them out in order, so that each part but the last is a
 * whole multiple of 100 and all parts still sum to the value. Each Next call moves the given
 * addition from the current part onto the next one and strips the sub-100 remainder into a running
 * sum. The last call adds that sum back.
 */
namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    public class IntegerCentsRandomizer
    {
        private readonly double[] _parts;
        private double _remindedSumm;
        private int _lastGivenIndex = -1;

        public IntegerCentsRandomizer(double value, int parts)
        {
            _parts = new double[parts];
            var devided = value/parts;
            for (var i = 0; i < _parts.Length; i++)
            {
                _parts[i] = devided;
            }
        }

        public double Next(double addition)
        {
            // On the final part the collected remainders are added and no addition is applied;
            // with a single part the very first call lands here.
            if (_lastGivenIndex==_parts.Length-2)
            {
                _lastGivenIndex++;
                _parts[_lastGivenIndex] += _remindedSumm;
                
                return _parts[_lastGivenIndex];
            }

            _lastGivenIndex++;
            _parts[_lastGivenIndex] -= addition;
            _parts[_lastGivenIndex + 1] += addition;

            var waste = GetWaste(_parts[_lastGivenIndex]);
            _parts[_lastGivenIndex] -= waste;
            _remindedSumm += waste;

            return _parts[_lastGivenIndex];
        }

        /// <summary>
        /// Truncates toward zero, so 350 gives 50 and -350 gives -50.
        /// </summary>
        private static double GetWaste(double summ)
        {
            return summ - (int) (summ/100.0)*100;
        }
    }
}
