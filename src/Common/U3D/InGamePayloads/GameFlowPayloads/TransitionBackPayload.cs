using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    public class TransitionBackPayload : BaseSceneTransitionPayload
    {
        /// <summary>
        /// A mutable field outside the constructor; set it after creating the payload if needed.
        /// </summary>
        public bool IsFromBonusEnd;
        public TransitionBackPayload(LoaderType loaderType, bool isWithFade) : base(loaderType, isWithFade)
        {
        }
    }
}
