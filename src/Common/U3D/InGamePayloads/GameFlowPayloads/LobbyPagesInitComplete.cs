using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// Does not derive from BaseInGamePayload, unlike most payloads here.
    /// </summary>
    public class LobbyPagesInitComplete
    {
        public LobbyPagesInitComplete(int numderOfPages)
        {
            NumberOfPages = numderOfPages;
        }

        public int NumberOfPages { get; private set; }
    }
}
