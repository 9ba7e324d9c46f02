/*
 * Lets the player pick club friends to receive a coin or spin gift, then sends the gift request.
 * Initialize builds one ShareGiftsData per friend from the open payload, binds each to a
 * ShareGiftsFriendPanel, and sets art and text for the gift type. Panels publish
 * FriendCheckedPayload when toggled, and OnFriendCheck keeps a running count that enables or
 * disables the send button. OnSend shows a loader and publishes a SocialRequestPayload with the
 * checked friend ids. The matching AppRequestEventPayload hides the loader and, on success,
 * removes those friends from the giftable list and closes the dialog.
 */
#region

using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.Dialogs.ShareGifts.Scripts
{
    public class ShareGiftsDialog : BaseDismissibleDialog
    {
        #region Private Properties

        private const string ShareCoinsTitle = "Share Gift Coins!";
        private const string ShareCoinsSubTitle = "Send your friends Gift Coins";

        private const string ShareSpinTitle = "Share A Spin!";
        private const string ShareSpinSubTitle = "Send your friends Gift Spins";

        #endregion

        #region Inspector

        public GameObject CoinsImageHolder;
        public GameObject SpinsImageHolder;

        public BitMapLabel TitleLabel;
        public BitMapLabel SubTitleLabel;

        public Collider SendButton;

        public List<ShareGiftsFriendPanel> PanelsList;

        #endregion

        #region Private Fields

        /// <summary>
        /// Running count of checked friends; the send button is enabled only while this count is
        /// above zero.
        /// </summary>
        private int _totalFriendsChecked;

        private SocialRequestType _dialogType;
        /// <summary>
        /// Ids sent by the last OnSend, kept until a successful response removes them from the
        /// giftable friends.
        /// </summary>
        private IList<string> _pendingGiftFriendsList;
        private IList<ShareGiftsData> _shareGiftsDatum;

        private IDelegateCommand _sendButtonCommand;

        #endregion

        #region Public Methods

        protected override void Awake()
        {
            base.Awake();
            // All panels start hidden; Initialize shows only as many panels as there are friends,
            // so any extra panels stay hidden.
            foreach (ShareGiftsFriendPanel shareGiftsFriendPanel in PanelsList)
                shareGiftsFriendPanel.gameObject.SetActive(false);
        }

        public override void Subscribe()
        {
            base.Subscribe();
            // FriendCheckedPayload comes from the panels' toggles; AppRequestEventPayload carries
            // the outcome of the gift request that OnSend publishes.
            Subscribe<FriendCheckedPayload>(OnFriendCheck);
            Subscribe<AppRequestEventPayload>(OnGiftAppRequestResponse);
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var shareGiftsOpenDialogPayload = (ShareGiftsOpenDialogPayload) openDialogPayload;
            _dialogType = shareGiftsOpenDialogPayload.DialogType;
            _shareGiftsDatum = new List<ShareGiftsData>();
            foreach (var clubFriendObj in shareGiftsOpenDialogPayload.ClubFriendObjs)
                _shareGiftsDatum.Add(new ShareGiftsData(clubFriendObj));

            // Panel i shows friend i, in payload order.
            for (var i = 0; i < _shareGiftsDatum.Count; i++)
            {
                PanelsList[i].gameObject.SetActive(true);
                PanelsList[i].Initialize(_shareGiftsDatum[i]);
            }

            // The counter starts at the number of friends shown, and each toggle then moves it up
            // or down by one.
            _totalFriendsChecked = _shareGiftsDatum.Count;
            _sendButtonCommand = SendButton.gameObject.CreateGenericButtonCommand(OnSend);
            InitVisualElements(_dialogType);
        }

        #endregion

        #region Private Methods

        private void InitVisualElements(SocialRequestType dialogType)
        {
            CoinsImageHolder.SetActive(false);
            SpinsImageHolder.SetActive(false);

            // A type other than coins or spins leaves both images hidden and both labels empty.
            var title = string.Empty;
            var subTitle = string.Empty;
            switch (dialogType)
            {
                case SocialRequestType.CoinsGift:
                    CoinsImageHolder.SetActive(true);
                    title = ShareCoinsTitle;
                    subTitle = ShareCoinsSubTitle;
                    break;

                case SocialRequestType.SpinGift:
                    SpinsImageHolder.SetActive(true);
                    title = ShareSpinTitle;
                    subTitle = ShareSpinSubTitle;
                    break;
            }

            TitleLabel.text = title;
            SubTitleLabel.text = subTitle;
        }

        private void OnSend()
        {
            var listOfFriends = new List<string>();
            foreach (var shareGiftsData in _shareGiftsDatum)
            {
                if (shareGiftsData.IsChecked)
                {
                    // Gather list of friends who should receive the coin/spin whatever.
                    listOfFriends.Add(shareGiftsData.ClubFriendObj.Id);
                }
            }

            _pendingGiftFriendsList = listOfFriends;

            var metricsData = Resolve<IMetricsData>();
            metricsData.FBTriggerAction = "Share Gifts Dialog Send Button";
            metricsData.FBDialogTrigger = metricsData.ShareGiftsDialogTrigger;

            // Shows the loader; OnGiftAppRequestResponse hides the same loader type once a
            // response arrives.
            Publish(new ShowLoaderPayload(LoaderType.Boxes, true, true));

            Publish(new SocialRequestPayload(listOfFriends, _dialogType));
        }

        private void OnFriendCheck(FriendCheckedPayload friendCheckedPayload)
        {
            // Example: with 3 friends the count starts at 3. Unchecking two leaves 1, and
            // unchecking the third gives 0, which disables the send button.
            _totalFriendsChecked += (friendCheckedPayload.IsChecked ? 1 : -1);
            var isSendButtonEnabled = _totalFriendsChecked > 0;
            _sendButtonCommand.IsEnabled = isSendButtonEnabled;
        }

        private void OnGiftAppRequestResponse(AppRequestEventPayload appRequestEventPayload)
        {
            // The loader is hidden before the type check, so a response for any request type
            // clears it.
            Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));

            var appRequestResponseData = appRequestEventPayload.AppRequestResponseData;
            if (appRequestEventPayload.SocialRequestType != _dialogType)
                return;

            // On a failure (no response data) or a cancel the dialog stays open and the pending
            // list is kept, so the player can send again.
            if (appRequestResponseData == null || appRequestResponseData.IsCancelled)
                return;

            var userData = Resolve<IUserData>();
            // Removal and dismissal happen before the error check, so a response that carries an
            // error still removes the pending friends and closes the dialog before the error
            // dialog opens.
            userData.GiftableFriendsData.RemoveAppFriendsFromList(_pendingGiftFriendsList, _dialogType);
            _pendingGiftFriendsList = null;

            DismissDialog();

            if (!appRequestResponseData.Error.IsNullOrEmpty())
            {
                Publish(
                    new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Facebook error", "(4002)",
                        "Don’t worry, please try back later.", "OK"));
            }
        }

        public override void OnDismissDialog()
        {
        }

        #endregion
    }
}
