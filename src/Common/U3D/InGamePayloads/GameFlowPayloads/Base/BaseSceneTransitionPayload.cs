using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base
{
    /// <summary>
    /// Common base for scene-change payloads; every subclass must supply a loader type and a fade
    /// choice.
    /// </summary>
    public abstract class BaseSceneTransitionPayload : BaseInGamePayload
    {
        protected BaseSceneTransitionPayload(LoaderType loaderType, bool isWithFade)
        {
            LoaderType = loaderType;
            IsWithFade = isWithFade;
        }

        public LoaderType LoaderType { get; private set; }

        public bool IsWithFade { get; private set; }
    }
}
