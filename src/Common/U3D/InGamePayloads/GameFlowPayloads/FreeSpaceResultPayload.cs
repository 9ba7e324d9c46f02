using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// Carries the result of a free-space check as a flag fixed at construction.
    /// </summary>
    public class FreeSpaceResultPayload : BaseInGamePayload
    {
        public FreeSpaceResultPayload(bool isFreeSpaceAvaiable)
        {
            IsFreeSpaceAvaiable = isFreeSpaceAvaiable;
        }

        public bool IsFreeSpaceAvaiable { get; private set; }
    }
}
