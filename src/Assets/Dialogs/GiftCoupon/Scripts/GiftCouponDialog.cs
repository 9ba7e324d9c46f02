/*
 * Shows one promotion coupon, either in an expired layout with an OK button or in an active layout
 * with the gift amount and a Collect button. Awake creates both button commands before Initialize
 * sets their state from the expiry date. Collect sends a gift-collect request for the coupon id
 * and then closes the dialog.
 */
using System;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.GiftCoupon.Scripts
{
    public class GiftCouponDialog : BaseDismissibleDialog
    {
        private const string CoinsGiftTextFormat = "{0} Free Coins";
        private const string GiftSpinsTextFormat = "{0} Free Gift Spins";

        public GameObject OkButton;
        public GameObject CollectButton;

        public BitMapLabel SubTitleLabel;
        public BitMapLabel CouponIdLabel;
        public BitMapLabel GiftAmountLabel;
        public BitMapLabel ExpireLabel;
        public BitMapLabel DateLabel;

        private PromotionData _promotionData;
        private IDelegateCommand _okButtonCommand;
        private IDelegateCommand _collectButtonCommand;

        protected override void Awake()
        {
            base.Awake();

            // The commands are created in Awake so they exist when Initialize sets IsActive on
            // them.
            _okButtonCommand = OkButton.CreateGenericButtonCommand(DismissDialog);
            _collectButtonCommand = CollectButton.CreateGenericButtonCommand(OnCollectButton);
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var data = (GiftCouponOpenDialogPayload)openDialogPayload;
            _promotionData = data.PromotionData;
            // DateTime.Parse uses the current culture, and an unparseable string throws.
            var expireDate = DateTime.Parse(_promotionData.ExpireDate);
            var currentDate = DateTime.UtcNow;
            // A coupon counts as expired if the current UTC time is past the parsed date or if the
            // promotion's own IsExpired flag is set.
            var isDateExpired = currentDate > expireDate || _promotionData.IsExpired;

            // Each element is shown for exactly one of the two states. The expired layout has the
            // expire label and OK; the active layout has subtitle, amount and Collect.
            ExpireLabel.gameObject.SetActive(isDateExpired);
            _okButtonCommand.IsActive = isDateExpired;

            SubTitleLabel.gameObject.SetActive(!isDateExpired);
            GiftAmountLabel.gameObject.SetActive(!isDateExpired);
            CollectButton.gameObject.SetActive(!isDateExpired);
            _collectButtonCommand.IsActive = !isDateExpired;

            CouponIdLabel.text = _promotionData.Pid;
            DateLabel.text = expireDate.ToString("yyyy-MM-dd");

            SetupGiftAmountText();
        }

        private void SetupGiftAmountText()
        {
            var socialRequestType = (SocialRequestType)_promotionData.Type;
            // Plain amount text, used as is for spin gifts.
            string amountText = _promotionData.Amount.ToString();
            var format = string.Empty;

            switch (socialRequestType)
            {
                case SocialRequestType.CoinsGift:
                    format = CoinsGiftTextFormat;
                    // Coin gifts replace the plain number with the money-formatted amount.
                    amountText = Singleton<StringFormatter>.Default.FormatMoney(_promotionData.Amount, true);
                    break;
                case SocialRequestType.SpinGift:
                    format = GiftSpinsTextFormat;
                    break;
            }

            // For example, SpinGift with Amount 5 gives "5 Free Gift Spins". Any other type keeps
            // the empty format, so the label ends up empty.
            GiftAmountLabel.text = string.Format(format, amountText);
        }

        private void OnCollectButton()
        {
            // The request always uses LivingRoomGift, whatever the promotion's own Type, and its
            // list holds only this coupon's Pid.
            var socialRequestType = SocialRequestType.LivingRoomGift;
            var pIds = new System.Collections.Generic.List<string>();
            pIds.Add(_promotionData.Pid);
            GiftsNetCommand.CollectGifts(socialRequestType, pIds);
            DismissDialog();
        }

        public override void OnDismissDialog()
        {
        }
    }
}
