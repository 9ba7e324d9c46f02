using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// Carries the game state for a side-panel switch, fixed once constructed.
    /// </summary>
    public class SidePanelSwitchPayload : BaseInGamePayload
    {
        public SidePanelSwitchPayload(GameState gameState)
        {
            GameState = gameState;
        }

        public GameState GameState { get; private set; }
    }
}
