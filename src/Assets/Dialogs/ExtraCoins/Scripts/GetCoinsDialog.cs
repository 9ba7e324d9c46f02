/*
 * Shows a countdown that unlocks a free-coins button, plus buttons for inviting friends and buying
 * coins. Awake checks the bonus data for remaining tries. Initialize sets the wait time and
 * creates the three button commands. Update then counts down each frame until the free-coins
 * button is enabled. Pressing it sends a replenish request, and the ReplenishCoinsObj reply is
 * handled by DismissOnReplenish, which credits the coins or shows an error and then closes the
 * dialog.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.ExtraCoins.Scripts
{
    public class GetCoinsDialog : BaseDismissibleDialog
    {
        public GameObject GetFreeCoinsButton;
        public GameObject InviteFriendsButton;
        public GameObject BuyCoinsButton;

        public BitMapLabel TimeCount;
        public BitMapLabel GetCoinsLabel;

        /// <summary>
        /// Remaining wait in seconds. Initialize seeds it and Update decreases it by the frame
        /// time.
        /// </summary>
        private float _timeInSeconds;
        /// <summary>
        /// True only while the countdown runs. Awake clears it when no tries are left, which keeps
        /// the free-coins button disabled for the dialog's whole life.
        /// </summary>
        private bool _isWaitingToUnlock;

        private IDelegateCommand _getFreeCoinsCommand;
        private IDelegateCommand _inviteFriendsCommand;
        private IDelegateCommand _buyCoinsCommand;

        private GetCoinsOpenDialogPayload _getCoinsPayloadData;

        public override void Subscribe()
        {
            // The replenish response is published on the messenger rather than returned from the
            // network call, so this handler is how the dialog learns the result.
            Subscribe<ReplenishCoinsObj>(DismissOnReplenish);
        }

        protected override void Awake()
        {
            base.Awake();

            var bonusData = Resolve<IBonusData>();
            var freeCoins = bonusData.ReplenishCoinsStatusObj;

            if (freeCoins.IsReplenishCoinsTriesLeft)
            {
                _isWaitingToUnlock = true;
            }
            else
            {
                _isWaitingToUnlock = false;
                // With no tries left the countdown never starts, so this text stays up and the
                // timer label stays empty.
                GetCoinsLabel.text = "No More Free Coins";
                TimeCount.text = string.Empty;
            }
        }

        protected virtual void Update()
        {
            if (_isWaitingToUnlock)
            {
                // The cast truncates the value. For example, with WaitTime 5 the timer starts at
                // 6.0 and reads "6 sec", then "5 sec" once it drops below 6, and so on down to "0
                // sec" for the last second before unlocking.
                var value = (int)_timeInSeconds;
                GetCoinsLabel.text = "Get Free Coins in: ";
                TimeCount.text = value + " sec";

                // This branch uses _getFreeCoinsCommand, so Initialize must have run before the
                // countdown reaches zero.
                if (_timeInSeconds > 0.0f)
                {
                    _timeInSeconds -= Time.deltaTime;
                }
                else
                {
                    GetCoinsLabel.text = "Collect Free Coins Now!";
                    TimeCount.text = string.Empty;
                    _isWaitingToUnlock = false;
                    _getFreeCoinsCommand.IsEnabled = true;
                }
            }
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            _getCoinsPayloadData = (GetCoinsOpenDialogPayload)openDialogPayload;
            // One second is added to the wait. The truncated display then shows WaitTime right
            // after the first frame and holds "0 sec" for a full second before unlocking.
            _timeInSeconds = _getCoinsPayloadData.WaitTime + 1.0f;

            _getFreeCoinsCommand = GetFreeCoinsButton.CreateGenericButtonCommand(GetFreeCoins);
            _inviteFriendsCommand = InviteFriendsButton.CreateGenericButtonCommand(InviteFriends);
            _buyCoinsCommand = BuyCoinsButton.CreateGenericButtonCommand(BuyCoins);

            // The button stays disabled until Update finishes the countdown.
            _getFreeCoinsCommand.IsEnabled = false;
        }

        private void GetFreeCoins()
        {
            // All three buttons are disabled while the request is pending, so the player cannot
            // send it twice or leave the dialog mid-request. Only DismissOnReplenish ends this
            // state.
            _getFreeCoinsCommand.IsEnabled = false;
            _inviteFriendsCommand.IsEnabled = false;
            _buyCoinsCommand.IsEnabled = false;

            Publish(new ShowLoaderPayload(LoaderType.Boxes, true));
            ReplenishCoinsNetCommand.ReplenishCoins();
        }

        private void InviteFriends()
        {
            var accountManager = Resolve<IAccountManager>();

            if (accountManager.SocialManager.IsSocialFeatureAvailable())
            {
                var metricsData = Resolve<IMetricsData>();
                metricsData.InviteFriendsDialogTrigger = "Get Coins Dialog Invite Button";
                Publish(new RequestInviteFriendsSocialPayload());
            }
            else
            {
                // Without the social feature the player is sent to the Facebook feature dialog
                // instead. The dialog closes on both paths.
                Publish<BaseOpenDialogPayload>(new FacebookFeatureOpenDialogPayload(DialogPriority.Normal));
            }

            DismissDialog();
        }

        private void BuyCoins()
        {
            DismissDialog();
            var metricsData = Resolve<IMetricsData>();
            metricsData.BuyDialogTrigger = "Get Coins Button";
            Publish(new BuyButtonPayload());
        }

        private void DismissOnReplenish(ReplenishCoinsObj replenishCoinsObj)
        {
            // A reply counts as success only when it is not erroneous and IsSuccess is set.
            // Anything else shows the error dialog and credits no coins.
            if (!replenishCoinsObj.IsErroneous() && replenishCoinsObj.IsSuccess)
            {
                var moneyManager = Resolve<IMoneyManager>();
                LogHelper.Log(LogOperationType.Trace, "Adding replenish coins to balance: amount = " + replenishCoinsObj.Coins);
                moneyManager.AddToBalance(replenishCoinsObj.Coins);
                Publish(new MoneySyncPayload(true));
                Publish(new MaximumBetLinesPayload());
            }
            else
            {
                Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(
                    DialogPriority.High,
                    "Oops",
                    "Could not get free coins",
                    "(1005)",
                    "Don’t worry, please try back later.",
                    "OK",
                    false));
            }

            // The handler unsubscribes, hides the loader opened in GetFreeCoins and closes the
            // dialog on both outcomes, so a later reply cannot run this code again.
            Unsubscribe<ReplenishCoinsObj>(DismissOnReplenish);
            Publish(new ShowLoaderPayload(LoaderType.Boxes, false));
            DismissDialog();
        }

        public override void OnDismissDialog()
        {
        }
    }
}
