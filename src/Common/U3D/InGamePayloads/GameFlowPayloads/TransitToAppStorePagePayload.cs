using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    public class TransitToAppStorePagePayload : BaseSceneTransitionPayload
    {
        /// <summary>
        /// Chooses the store destination: the app page or the review page.
        /// </summary>
        public enum AppStoreAction
        {
            AppPage,
            Review
        }

        public AppStoreAction Action { get; private set; }

        /// <summary>
        /// Unlike most transitions, fade defaults to off here.
        /// </summary>
        public TransitToAppStorePagePayload(AppStoreAction action, LoaderType loaderType, bool isWithFade = false)
            : base(loaderType, isWithFade)
        {
            Action = action;
        }
    }
}
