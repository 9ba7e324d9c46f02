using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads
{
    public class PlayLevelUpAnimationPayload : BaseInGamePayload
    {
        /// <summary>
        /// Both arrays are stored by reference, with no copy and no length check, so later changes
        /// by the sender show through.
        /// </summary>
        public PlayLevelUpAnimationPayload(LevelUpBonusObj levelUpBonusObj, Vector3[] bubblePositions, string[] bubbleTypes)
        {
            LevelUpBonusObj = levelUpBonusObj;
            BubblePositions = bubblePositions;
            BubbleTypes = bubbleTypes;
        }

        public LevelUpBonusObj LevelUpBonusObj { get; private set; }

        public Vector3[] BubblePositions { get; private set; }

        public string[] BubbleTypes { get; private set; }
    }
}
