using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    public class StartStoppingSlotPayload : BaseInGamePayload
    {
        /// <summary>
        /// Carries a spin result, fixed once the payload is constructed.
        /// </summary>
        public StartStoppingSlotPayload(SpinResultObj spinResultObj)
        {
            SpinResultObj = spinResultObj;
        }

        public SpinResultObj SpinResultObj { get; private set; }
    }
}
