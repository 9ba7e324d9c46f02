using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads.LinePayloads
{
    public class DisplayLineSlotPayload : BaseInGamePayload
    {
        /// <summary>
        /// Shows or hides one line by index; the index is not range-checked here.
        /// </summary>
        public DisplayLineSlotPayload(bool isToDisplay, int lineIndex)
        {
            IsToDisplay = isToDisplay;
            LineIndex = lineIndex;
        }

        public bool IsToDisplay { get; private set; }

        public int LineIndex { get; private set; }
    }
}
