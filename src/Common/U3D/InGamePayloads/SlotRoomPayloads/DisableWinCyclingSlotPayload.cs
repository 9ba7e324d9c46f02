using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    /// <summary>
    /// Empty marker payload; handlers act on its type alone.
    /// </summary>
    public class DisableWinCyclingSlotPayload : BaseInGamePayload {}
}
