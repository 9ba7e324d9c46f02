using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    /// <summary>
    /// Empty marker payload; its type alone carries the request.
    /// </summary>
    public class MaximumBetLinesPayload : BaseInGamePayload {}
}
