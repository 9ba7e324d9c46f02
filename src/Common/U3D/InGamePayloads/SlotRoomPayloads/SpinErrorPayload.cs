using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    /// <summary>
    /// Empty marker payload; no error detail travels with it.
    /// </summary>
    public class SpinErrorPayload : BaseInGamePayload {}
}
