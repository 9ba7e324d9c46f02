using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads.TimeoutRequests
{
    /// <summary>
    /// A timeout request that also records the target game state of a transition.
    /// </summary>
    public class SceneTransitionTimeoutRequest : TimeoutRequest
    {
        public SceneTransitionTimeoutRequest(GameState toGameState, float timeoutSecs) : base(timeoutSecs)
        {
            ToGameState = toGameState;
        }

        public GameState ToGameState { get; private set; }
    }
}
