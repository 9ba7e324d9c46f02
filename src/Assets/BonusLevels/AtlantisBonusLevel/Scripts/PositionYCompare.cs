namespace cyreno.SlotsClub.Assets.BonusLevels.AtlantisBonusLevel.Scripts
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// position compare.
    /// </summary>
    public class PositionYCompare : IComparer<Transform>
    {
        /// <summary>
        /// compares two transforms.
        /// </summary>
        /// <param name="tranX">The first transform.</param>
        /// <param name="tranY">The second transform.</param>
        /// <returns>comparison result.</returns>
        public int Compare(Transform tranX, Transform tranY)
        {
            // Tiles are ordered by world y, lowest first. Equal heights return 0, and List.Sort is
            // not stable, so tied tiles can come out in either order.
            if (tranX.position.y < tranY.position.y)
            {
                return -1;
            }

            if (tranX.position.y > tranY.position.y)
            {
                return 1;
            }

            return 0;
        }
    }
}
