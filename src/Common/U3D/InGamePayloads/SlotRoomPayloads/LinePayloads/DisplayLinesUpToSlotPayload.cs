using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads.LinePayloads
{
    public class DisplayLinesUpToSlotPayload : BaseInGamePayload
    {
        /// <summary>
        /// Carries only an upper line index; no range check is done here.
        /// </summary>
        public DisplayLinesUpToSlotPayload(int maxLineIndex)
        {
            MaxLineIndex = maxLineIndex;
        }

        public int MaxLineIndex { get; private set; }
    }
}
