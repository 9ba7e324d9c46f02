using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    public class ChinaBreakLinesPayload : BaseInGamePayload
    {
        /// <summary>
        /// Passes a spin result to handlers; it is set once at construction.
        /// </summary>
        public ChinaBreakLinesPayload(SpinResultObj spinResultObj)
        {
            SpinResultObj = spinResultObj;
        }

        public SpinResultObj SpinResultObj { get; private set; }
    }
}
