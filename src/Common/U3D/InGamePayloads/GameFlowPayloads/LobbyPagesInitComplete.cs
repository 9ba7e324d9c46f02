using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// Does not derive from BaseInGamePayload, unlike most payloads here.
    /// </summary>
    public class LobbyPagesInitComplete
    {
        public LobbyPagesInitComplete(int numberOfPages)
        {
            NumberOfPages = numberOfPages;
        }

        public int NumberOfPages { get; private set; }
    }
}
