using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    /// <summary>
    /// Empty marker payload; its type is the whole request.
    /// </summary>
    public class DismissShareSlotPanelPayload : BaseInGamePayload {}
}
