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

namespace cyreno.SlotsClub.Assets.Dialogs.PurchaseConfirmation.Scripts
{
    public class PurchaseConfirmationDialog : BaseDialog
    {
        public GameObject CollectNowButton;
        public BitMapLabel ClubCoinsAmountText;

        private int _purchaseId;

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            // The payload must be a PurchaseConfirmationOpenDialogPayload, or this cast throws
            // InvalidCastException.
            var purchaseConfirmationOpenDialogPayload = (PurchaseConfirmationOpenDialogPayload) openDialogPayload;
            BaseLogHelper.LogBillingTrace(string.Format("Initializing purchase confirmation dialog with purchase: {0}", purchaseConfirmationOpenDialogPayload.PurchaseObj));

            _purchaseId = purchaseConfirmationOpenDialogPayload.PurchaseObj.Id;

            ClubCoinsAmountText.text = Singleton<StringFormatter>.Default.FormatMoney(
                purchaseConfirmationOpenDialogPayload.PurchaseObj.Amount, true);
            
            CollectNowButton.CreateGenericButtonCommand(OnCollectButton, SceneTextureContainers.DialogButton);        
        }

        private void OnCollectButton()
        {
            // The dialog is dismissed first and only then is the boxes loader requested. Neither
            // step waits on the other.
            DismissDialog();

            Publish(new ShowLoaderPayload(LoaderType.Boxes));
        }

        public override void OnDismissDialog()
        {
        }
    }
}
