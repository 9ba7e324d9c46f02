using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    /// <summary>
    /// Empty marker payload; the type alone requests the stop.
    /// </summary>
    public class ImmediateSpinStopPayload : BaseInGamePayload {}
}
