using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    public class TransitionToLoginPayload : BaseSceneTransitionPayload
    {

        /// <summary>
        /// Fade defaults to on, so only the loader type is required.
        /// </summary>
        public TransitionToLoginPayload(LoaderType loaderType, bool isWithFade = true)
            : base(loaderType, isWithFade)
        {
        }
    }
}
