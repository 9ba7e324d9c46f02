using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads.LinePayloads
{
    public class DisplayLineAminationSlotPayload : BaseInGamePayload
    {
        /// <summary>
        /// Names one line by index; no range check happens here.
        /// </summary>
        public DisplayLineAminationSlotPayload(int lineIndex)
        {
            LineIndex = lineIndex;
        }

        public int LineIndex { get; private set; }
    }
}
