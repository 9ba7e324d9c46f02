using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    public class DisplayWinSlotRoomPayload : BaseInGamePayload
    {
        /// <summary>
        /// The win amount is a long, like the other win payloads here.
        /// </summary>
        public DisplayWinSlotRoomPayload(long winAmount)
        {
            WinAmount = winAmount;
        }

        public long WinAmount { get; private set; }
    }
}
