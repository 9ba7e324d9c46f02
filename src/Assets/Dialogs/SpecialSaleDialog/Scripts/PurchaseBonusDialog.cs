/*
 * Shows the coins granted as a purchase bonus and consumes that bonus on the server when the
 * dialog closes. The claim button only dismisses the dialog. OnDismissDialog then shows the loader
 * and asks the server to consume the bonus by its transaction id.
 */
#region

using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.Dialogs.SpecialSaleDialog.Scripts
{
    public class PurchaseBonusDialog : BaseDialog
    {
        public GameObject ClaimButton;

        public BitMapLabel CoinsText;

        /// <summary>
        /// Set in Initialize and read on dismissal, so Initialize must run before the dialog is
        /// closed.
        /// </summary>
        private PurchaseBonus _purchaseBonus;

        protected override void Awake()
        {
            base.Awake();

            ClaimButton.CreateGenericButtonCommand(DismissDialog);
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var purchaseBonusOpenDialogPayload = (PurchaseBonusOpenDialogPayload) openDialogPayload;
            _purchaseBonus = purchaseBonusOpenDialogPayload.PurchaseBonus;
            CoinsText.text = Singleton<StringFormatter>.Default.FormatMoney(_purchaseBonus.Coins, true);
        }

        public override void OnDismissDialog()
        {
            Publish(new ShowLoaderPayload(LoaderType.Boxes, true, true));
            PurchasesNetCommand.ConsumePurchaseBonusOnSlotsClubServer(_purchaseBonus.TransactionId);
        }
    }
}
