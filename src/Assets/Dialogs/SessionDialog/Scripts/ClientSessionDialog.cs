/*
 * Shown when the client session has to end. Initialize shows the server's message, if any,
 * publishes a progress-bar loader at once and makes the resume button dismiss. Dismissal marks a
 * relogin as in progress on the game manager and publishes a transition to login with the particle
 * loader.
 */
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Assets.Dialogs.SessionDialog.Scripts
{
    public class ClientSessionDialog : BaseDialog
    {
        #region Fields

        public Collider ResumeButton;
        public BitMapLabel MessageLabel;

        #endregion
        #region Methods

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var clientSessionOpenDialogPayload = (ClientSessionOpenDialogPayload)openDialogPayload;

            var clientSessionObj = clientSessionOpenDialogPayload.ClientSessionObj;

            // A null or empty message keeps whatever text the label has in the scene.
            if (!string.IsNullOrEmpty(clientSessionObj.Message))
            {
                MessageLabel.text = (clientSessionObj.Message);
            }

            ResumeButton.gameObject.CreateGenericButtonCommand(DismissDialog, SceneTextureContainers.DialogButton);

            Publish(new ShowLoaderPayload(LoaderType.ProgressBar));
        }

        public override void OnDismissDialog()
        {
            var gameManager = Resolve<IGameManager>();
            // Set before the transition payload is published, so the flag is already true when its
            // handlers run.
            gameManager.IsReloginInProgress = true;
            Publish(new TransitionToLoginPayload(LoaderType.Particle));
        }

        #endregion
    }
}
