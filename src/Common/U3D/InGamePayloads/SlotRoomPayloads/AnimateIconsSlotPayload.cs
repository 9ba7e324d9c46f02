using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    public class AnimateIconsSlotPayload : BaseInGamePayload
    {
        /// <summary>
        /// Keeps the index array by reference and unchecked, alongside the line number.
        /// </summary>
        public AnimateIconsSlotPayload(int[] iconIndicesToAnimate, int lineNumber)
        {
            IconIndicesToAnimate = iconIndicesToAnimate;
            LineNumber = lineNumber;
        }

        public int LineNumber { get; private set; }

        public int[] IconIndicesToAnimate { get; private set; }
    }
}
