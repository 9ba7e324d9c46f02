using cyreno.SlotsClub.Common.U3D.InGamePayloads.SidebarPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SidebarPayloads
{
    /// <summary>
    /// Carries a count of incoming messages; there is no range check, so any int passes.
    /// </summary>
    public class EnvelopeUpdateGiftsCountPayload : BaseSidebarPayload
    {
        public EnvelopeUpdateGiftsCountPayload(int incomingMessagesCount)
        {
            IncomingMessagesCount = incomingMessagesCount;
        }

        public int IncomingMessagesCount { get; private set; }
    }
}
