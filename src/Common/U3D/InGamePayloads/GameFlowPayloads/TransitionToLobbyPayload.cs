using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    public class TransitionToLobbyPayload : BaseSceneTransitionPayload
    {
        public TransitionToLobbyPayload(LoaderType loaderType, bool isWithFade) : base(loaderType, isWithFade)
        {
        }

        /// <summary>
        /// The parameterless form uses a progress-bar loader with fade.
        /// </summary>
        public TransitionToLobbyPayload() : this(LoaderType.ProgressBar, true)
        {

        }

        /// <summary>
        /// Ignores args and returns this instance unchanged.
        /// </summary>
        public override BaseInGamePayload Init(string args)
        {
            return this;
        }
    }
}
