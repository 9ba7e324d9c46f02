/*
 * Asks the player to rate the app. Rate marks the user as having rated and opens the store review
 * page, while Later only dismisses and leaves the rated flag unchanged.
 */
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Assets.Dialogs.RateUsDialog.Scripts
{
    public class RateUsDialog : BaseDismissibleDialog
    {
        public Collider RateButton;
        public Collider LaterButton;

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            RateButton.gameObject.CreateGenericButtonCommand(OnRateUs, SceneTextureContainers.DialogButton);
            // Later binds DismissDialog directly. Since OnDismissDialog is empty, nothing is
            // stored or published for this choice.
            LaterButton.gameObject.CreateGenericButtonCommand(DismissDialog, SceneTextureContainers.DialogButton);
        }

        private void OnRateUs()
        {
            // Dismisses first, then marks the player as having rated. It then opens the store
            // review page, with a particle loader and no fade.
            DismissDialog();

            var localDataSettings = Resolve<ILocalDataSettings>();
            localDataSettings.IsUserRatedUs = true;

            Publish(new TransitToAppStorePagePayload(TransitToAppStorePagePayload.AppStoreAction.Review, LoaderType.Particle, false));
        }

        public override void OnDismissDialog()
        {

        }
    }
}
