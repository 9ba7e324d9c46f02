using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads.LinePayloads
{
    public class DisplayAllLinesSlotPayload : BaseInGamePayload
    {
        /// <summary>
        /// Two independent flags, display and fade-out, both fixed at construction.
        /// </summary>
        public DisplayAllLinesSlotPayload(bool isToDisplay, bool isWithFadeOut)
        {
            IsToDisplay = isToDisplay;
            IsWithFadeOut = isWithFadeOut;
        }

        public bool IsToDisplay { get; private set; }

        public bool IsWithFadeOut { get; private set; }
    }
}
