/*
 * Prompts a Facebook login. Its button closes the dialog, shows a progress-bar loader, marks the
 * account manager for a Facebook re-login, and publishes a social logout.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.Scripts
{
    public class FacebookFeatureDialog : BaseDismissibleDialog
    {
        public Collider GotFacebookLoginButton;

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            GotFacebookLoginButton.gameObject.CreateButtonCommand(OnGotFacebookLoginButton, SceneTextureContainers.GeneralSprites, true);
        }

        private void OnGotFacebookLoginButton()
        {
            DismissDialog();
            Publish(new ShowLoaderPayload(LoaderType.ProgressBar, true, true));
            var accountManager = Resolve<IAccountManager>();
            // The re-login flag is set before the logout payload is published.
            accountManager.IsReloginToFacebook = true;
            Publish(new LogoutSocialPayload());
        }

        public override void OnDismissDialog()
        {
        }
    }
}
