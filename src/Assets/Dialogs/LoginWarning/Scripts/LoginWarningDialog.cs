/*
 * Warns the player before switching account type. Initialize picks the warning text for the target
 * account type, shows it, and wires the Continue and Cancel buttons. Continue dismisses the dialog
 * and publishes a LoginWarningResultPayload carrying the stored account type, while Cancel only
 * dismisses. The dialog does nothing extra on dismissal.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.LoginWarning.Scripts
{
    public class LoginWarningDialog : BaseDialog
    {
        #region Constants
        /// <summary>
        /// The Facebook text contains a tab character before "Facebook account", and it goes to the
        /// label unchanged.
        /// </summary>
        private const string FacebookLoginMsg = "When switching to a Facebook account, please note: All coins, experience, etc. won or earned in Guest account can not be added or transferred to your\tFacebook account. Guest and Facebook accounts are separate entities.";
        private const string GuestLoginMsg = "When switching to a Guest account, please note: All coins, experience, etc. won or earned in Facebook account can not be added or transferred to your Guest account. Guest and Facebook accounts are separate entities.";
        
        #endregion

        #region Public Data Members

        public Collider ContinueLoginButton;
        public Collider CancelButton;
        public BitMapLabel Messsage;

        #endregion

        #region Private Data Members

        private AccountType _accountType;
        private string _messageStr;

        #endregion
        #region Overrides

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var dialogPayload = (LoginWarningOpenDialogPayload) openDialogPayload;

            // An account type other than Guest or Facebook leaves _messageStr as it was, which is
            // null on a first call, and the label is given that value.
            switch (dialogPayload.AccountType)
            {
                case AccountType.Guest:
                    _messageStr = GuestLoginMsg;
                    break;
                case AccountType.Facebook:
                    _messageStr = FacebookLoginMsg;
                    break;
                default:
                    break;
            }

            // Stored so the result payload can report which account type the player chose to
            // continue with.
            _accountType = dialogPayload.AccountType;
            Messsage.text = _messageStr;
            // The buttons are wired here rather than in Awake, so they act only after a payload
            // has been applied.
            ContinueLoginButton.gameObject.CreateGenericButtonCommand(OnLoginButton, SceneTextureContainers.DialogButton);
            CancelButton.gameObject.CreateGenericButtonCommand(DismissDialog, SceneTextureContainers.DialogButton);
        }


        private void OnLoginButton()
        {
            DismissDialog();
            // The result is published after the dialog is dismissed.
            Publish(new LoginWarningResultPayload(_accountType));
        }

        #endregion

        public override void OnDismissDialog()
        {
        }
    }
}
