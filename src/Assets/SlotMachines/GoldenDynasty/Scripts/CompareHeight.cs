/*
 * Orders transforms from highest to lowest local y, so sorting a reel's cells with it puts the top
 * cell at index 0. Equal heights compare as 0, and only the sign of the height difference is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.GoldenDynasty.Scripts
{
    public class CompareHeight : IComparer<Transform>
    {
        public int Compare(Transform x, Transform y)
        {
            if (x.localPosition.y - y.localPosition.y > 0)
            {
                return -1;
            }
            else if (x.localPosition.y - y.localPosition.y < 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
