/*
 * Forwards UpdateLake to the FrostyBonusManager assigned to Manager in the inspector; if Manager
 * is unset, the call fails.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using UnityEngine;

using BRIRENEX.Common.Extensions;

namespace cyreno.SlotsClub.Assets.BonusLevels.FrostyReelsBonusLevel.Scripts
{  
    /// <summary>
    /// Fishing man object controller.
    /// </summary>
    public class Fisherman : MonoBehaviour
    {
        public FrostyBonusManager Manager;      

        public void UpdateLake()
        {
            Manager.UpdateLake();
        }
    }
}
