/*
 * Holds and displays the number of rocks left for the catapult round.
 */
using System.Globalization;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts
{
    public class RocksCountPanel : MonoBehaviorBase
    {
        public GameObject CountPanel;
        public BitMapLabel Count;

        private int _projectileCount;

        public void Initialize(int projectileCount)
        {
            _projectileCount = projectileCount;
            Count.text = _projectileCount.ToString(CultureInfo.InvariantCulture);
        }

        public int CountDownProjectile()
        {
            // Decrements, floors at 0 and returns the new count; from 1 it returns 0, which
            // MedievalBonusManager treats as the last shot, and from 0 it stays at 0.
            _projectileCount--;

            if (_projectileCount < 0)
                _projectileCount = 0;

            Count.text = _projectileCount.ToString(CultureInfo.InvariantCulture);
            return _projectileCount;
        }
    }
}
