using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    /// <summary>
    /// Empty marker payload; the press itself is the message.
    /// </summary>
    public class BetLinesButtonPressPayload : BaseInGamePayload {}
}
