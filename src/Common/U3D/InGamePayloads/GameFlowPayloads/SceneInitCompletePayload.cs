using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// Reports which game state finished initialising; the state cannot change afterwards.
    /// </summary>
    public class SceneInitCompletePayload : BaseInGamePayload
    {
        public SceneInitCompletePayload(GameState state)
        {
            State = state;
        }

        public GameState State { get; private set; }
    }
}
