/*
 * Confirms a completed purchase. Initialize reads the purchase from the payload, shows its amount
 * as money and wires the collect button. The button's handler dismisses, shows the boxes loader
 * and sends the stored purchase id to the server. Dismissal itself does nothing further, so the
 * purchase is collected only through the button.
 */
using UnityEngine;
using BRIRENEX.Common.Fonts.BitmapFont;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using BRIRENEX.Common.Logger.Base;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using BRIRENEX.Common.Core;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Assets.Dialogs.PurchaseConfirmation.Scripts
{
    public class PurchaseConfirmationDialog : BaseDialog
    {
        public GameObject CollectNowButton;
        public BitMapLabel ClubCoinsAmountText;

        private int _purchaseId;

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            // A payload of any other type makes this cast throw InvalidCastException.
            var purchaseConfirmationOpenDialogPayload = (PurchaseConfirmationOpenDialogPayload) openDialogPayload;
            BaseLogHelper.LogBillingTrace(string.Format("Initializing purchase confirmation dialog with purchase: {0}", purchaseConfirmationOpenDialogPayload.PurchaseObj));

            // The payload itself is not kept, so the id is stored here for OnCollectButton, which
            // needs nothing else from the purchase.
            _purchaseId = purchaseConfirmationOpenDialogPayload.PurchaseObj.Id;

            ClubCoinsAmountText.text = Singleton<StringFormatter>.Default.FormatMoney(
                purchaseConfirmationOpenDialogPayload.PurchaseObj.Amount, true);
            
            // The button gets the shared dialog-button texture container and calls OnCollectButton
            // when pressed.
            CollectNowButton.CreateGenericButtonCommand(OnCollectButton, SceneTextureContainers.DialogButton);        
        }

        private void OnCollectButton()
        {
            // The dialog is dismissed first, then the boxes loader is shown while the purchase is
            // collected; the collect reply hides it.
            DismissDialog();

            Publish(new ShowLoaderPayload(LoaderType.Boxes));
            PurchasesNetCommand.CollectPurchase(_purchaseId);
        }

        public override void OnDismissDialog()
        {
        }
    }
}
