/*
 * Offers the piggy bank safe for purchase. Initialize copies the product id, price and coin amount
 * from the user's PiggyBankObj into the labels, and it closes the dialog at once when no such
 * object exists. The open button publishes a purchase request for the stored product and then
 * dismisses the dialog.
 */
#region

using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.Dialogs.MemberBonus.Scripts
{
    public class UnlockSafeDialog : BaseDismissibleDialog
    {
        [SerializeField]
        private GameObject _openSafeButton;

        [SerializeField]
        private BitMapLabel _totalCoinsLabel;

        [SerializeField]
        private BitMapLabel _buttonTextLabel;

        /// <summary>
        /// Set in Initialize and read by the purchase request; it stays null if Initialize returned
        /// early.
        /// </summary>
        private string _productId;

        private const string ButtonTextFormat = "Open for {0}";

        public UnlockSafeDialog()
        {
        }

        protected override void Awake()
        {
            base.Awake();

            // The button works only after Initialize has stored _productId.
            _openSafeButton.CreateGenericButtonCommand(OnOpenSafeButton, SceneTextureContainers.DialogButton);
        }

        private void OnOpenSafeButton()
        {
            // The purchase is only published; the dialog closes at once, without waiting for its
            // result.
            Publish(new PurchaseRequestPayload(_productId));
            DismissDialog();
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var userData = Resolve<IUserData>();
            var piggyBankPayload = userData.PiggyBankObj;

            // Without piggy bank data there is nothing to show or buy, so the dialog closes before
            // any label is set.
            if (piggyBankPayload == null)
            {
                DismissDialog();
                return;
            }

            _productId = piggyBankPayload.ProductId;
            // Converts cents to dollars; for example, 499 cents becomes 4.99, which then fills
            // "Open for {0}".
            float priceInDollars = piggyBankPayload.PriceInCents/100f;
            var priceString = Singleton<StringFormatter>.Default.FormatPriceDollar(priceInDollars);
            _buttonTextLabel.text = string.Format(ButtonTextFormat, priceString);
            _totalCoinsLabel.text = Singleton<StringFormatter>.Default.FormatMoney(piggyBankPayload.Amount);
        }

        public override void OnDismissDialog()
        {
        }
    }
}
