using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// Adds nothing to the base, so the loader and fade must be passed explicitly.
    /// </summary>
    public class ReturnedFromBonusLevelPayload : BaseSceneTransitionPayload
    {
        public ReturnedFromBonusLevelPayload(LoaderType loaderType, bool isWithFade) : base(loaderType, isWithFade)
        {
        }
    }
}
