using System;
using System.Collections.Generic;
using System.Linq;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts.Messages
{
    /// <summary>
    /// Drives the gift box and envelope buttons and the unread gift count, and polls for incoming
    /// gifts once the first gifts response has arrived.
    /// </summary>
    public class MessagesAndGiftsManager : ManagerBase, IMessagesAndGiftsManager
    {
        /// <summary>
        /// Seconds between polls, summed from Time.deltaTime, so it follows scaled game time.
        /// </summary>
        private const float CheckMessagesInterval = 30f;
        /// <summary>
        /// Stays false until the first FacebookGifts response, so no timed polling happens before
        /// that.
        /// </summary>
        private bool _isToCheckMessages;
        private bool _isInitialGiftsCheckDone;
        private float _currentTime;
        private int _curIncomingMsgCount;
        private IDelegateCommand _giftBoxButtonCommand;
        private AdvancedButtonCommand _envelopeCommand;
        private IList<string> _pendingGiftFriendsList;

        public FacebookGifts PendingFacebookGifts { get; private set; }

        public Collider GiftBox;
        public Collider MessagesEnvelope;
        public Collider EnvelopeMessagesIcon;
        public BitMapLabel EnvelopeMessagesLabel;

        protected override void Awake()
        {
            base.Awake();
            Register<IMessagesAndGiftsManager>(this);
            _giftBoxButtonCommand = GiftBox.gameObject.CreateButtonCommand(OnGiftBox, SceneTextureContainers.GeneralSprites);
            _envelopeCommand =
                (AdvancedButtonCommand) MessagesEnvelope.gameObject.CreateAdvancedButtonCommand(OnEnvelope, SceneTextureContainers.GeneralSprites);
            _envelopeCommand.AddComponent(EnvelopeMessagesIcon, SceneTextureContainers.GeneralSprites);
            // Shows 0 until a gifts response sets the real count.
            UpdateIncomingMessagesLabel(0);
            GetGiftedFriends();
        }

        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<RequestShareGiftsSocialPayload>(OnRequestShareGifts);
            Subscribe<LobbyPagesInitComplete>(OnLobbyPagesInitComplete);
            Subscribe<UpdateButtonsStatePayload>(OnUpdateButtonsState);
            Subscribe<CollectGiftsObj>(OnCollectGifts);
            Subscribe<StartSpinningSlotPayload>(OnStartSpinningSlotInGameEvent);
            Subscribe<SocialRequestPayload>(OnSocialRequestPayload);
            Subscribe<AppRequestEventPayload>(OnGiftAppRequestResponse);
            Subscribe<FacebookGifts>(OnFacebookGiftsRepsonse);
        }

        void OnSocialRequestPayload(SocialRequestPayload socialRequestPayload)
        {
            // Only the latest request's recipients are kept; a second request before its response
            // replaces the first list.
            _pendingGiftFriendsList = socialRequestPayload.Recipients;
        }

        void OnGiftAppRequestResponse(AppRequestEventPayload appRequestEventPayload)
        {
            var appRequestResponseData = appRequestEventPayload.AppRequestResponseData;
            if (appRequestEventPayload.SocialRequestType != SocialRequestType.CoinsGift &&
                appRequestEventPayload.SocialRequestType != SocialRequestType.SpinGift)
            {
                return;
            }

            // Other request types, or a cancelled or missing response, report nothing and keep the
            // pending list.
            if (appRequestResponseData == null || appRequestResponseData.IsCancelled)
            {
                return;
            }

            var userData = Resolve<IUserData>();
            // Recipients leave the giftable list even when Error is set; then sentGifts stays 0
            // and the report shows none sent.
            userData.GiftableFriendsData.RemoveAppFriendsFromList(_pendingGiftFriendsList, appRequestEventPayload.SocialRequestType);
            var sentGifts = 0;
            if (appRequestEventPayload.Error.IsNullOrEmpty())
            {
                sentGifts = appRequestEventPayload.AppRequestResponseData.Reciptients.Count;
            }

            // Example: 6 friends offered and 4 recipients in the response reports 6 attempted and
            // 4 sent.
            GiftsNetCommand.ReportSentGifts(appRequestEventPayload.SocialRequestType, _pendingGiftFriendsList.Count, sentGifts);
            // Cleared so a later response cannot report the same recipients again.
            _pendingGiftFriendsList = null;
        }

        void OnGiftBox()
        {
            var accMgr = Resolve<IAccountManager>();
            var socialFeatureAvailable = accMgr.SocialManager.IsSocialFeatureAvailable();
            if (socialFeatureAvailable)
            {
                var metricsData = Resolve<IMetricsData>();
                metricsData.MessagesDialogTrigger = "On Gift Box Button";
                // Same dialog as the envelope but with false instead of true; without the social
                // feature the Facebook feature dialog opens.
                Publish<BaseOpenDialogPayload>(new GiftsOpenDialogPayload(false, DialogPriority.Normal));
            }
            else
            {
                Publish<BaseOpenDialogPayload>(new FacebookFeatureOpenDialogPayload(DialogPriority.Normal));
            }
        }

        void OnEnvelope()
        {
            var accMgr = Resolve<IAccountManager>();
            var socialFeatureAvailable = accMgr.SocialManager.IsSocialFeatureAvailable();
            if (socialFeatureAvailable)
            {
                var metricsData = Resolve<IMetricsData>();
                metricsData.MessagesDialogTrigger = "On Envelope Box Button";
                Publish<BaseOpenDialogPayload>(new GiftsOpenDialogPayload(true, DialogPriority.Normal));
            }
            else
            {
                Publish<BaseOpenDialogPayload>(new FacebookFeatureOpenDialogPayload(DialogPriority.Normal));
            }
        }

        public void UpdateIncomingMessagesLabel(int incomingMessages)
        {
            _curIncomingMsgCount = incomingMessages;
            EnvelopeMessagesLabel.text = String.Format("{0}", incomingMessages);
        }

        void OnRequestShareGifts(RequestShareGiftsSocialPayload requestShareGiftsSocialPayload)
        {
            var accMgr = Resolve<IAccountManager>();
            var socialFeatureAvailable = accMgr.SocialManager.IsSocialFeatureAvailable();
            if (socialFeatureAvailable)
            {
                var userData = Resolve<IUserData>();
                var sixFriends = userData.GiftableFriendsData.GetSixFriendsToGift(requestShareGiftsSocialPayload.GiftType);
                // No dialog opens when the social feature is off or no giftable friends come back.
                if (!sixFriends.IsNullOrEmpty())
                {
                    Publish<BaseOpenDialogPayload>(new ShareGiftsOpenDialogPayload(DialogPriority.Normal, sixFriends, requestShareGiftsSocialPayload.GiftType));
                }
            }
        }

        void OnStartSpinningSlotInGameEvent(StartSpinningSlotPayload startSpinningSlotPayload)
        {
            // A spin disables both buttons until an UpdateButtonsStatePayload with IsEnabled true
            // arrives.
            OnUpdateButtonsState(new UpdateButtonsStatePayload(false));
        }

        void OnUpdateButtonsState(UpdateButtonsStatePayload updateButtonsStatePayload)
        {
            _giftBoxButtonCommand.IsEnabled = updateButtonsStatePayload.IsEnabled;
            _envelopeCommand.IsEnabled = updateButtonsStatePayload.IsEnabled;
        }

        void OnCollectGifts(CollectGiftsObj collectGiftsObj)
        {
            var socialType = FacebookRequestData.RequestTypeByValue(collectGiftsObj.Type);
            // Only the collected type is cleared; an unknown type clears nothing but still
            // refreshes the label.
            switch (socialType)
            {
                case SocialRequestType.CoinsGift:
                    PendingFacebookGifts.CoinGifts.Clear();
                    break;
                case SocialRequestType.SpinGift:
                    PendingFacebookGifts.SpinGifts.Clear();
                    break;
            }
            var curIncomingMsgCount = PendingFacebookGifts.TotalGiftsCount;
            UpdateIncomingMessagesLabel(curIncomingMsgCount);
        }

        void OnFacebookGiftsRepsonse(FacebookGifts facebookGifts)
        {
            PendingFacebookGifts = facebookGifts;
            var curIncomingMsgCount = PendingFacebookGifts.TotalGiftsCount;
            UpdateIncomingMessagesLabel(curIncomingMsgCount);
            // Only the first response starts polling and may open the dialog, and only when gifts
            // are pending; later responses just update the count.
            if (!_isInitialGiftsCheckDone)
            {
                _isInitialGiftsCheckDone = true;
                _isToCheckMessages = true;
                if (curIncomingMsgCount > 0)
                {
                    var metricsData = Resolve<IMetricsData>();
                    metricsData.MessagesDialogTrigger = "Initial Gift Check";
                    Publish<BaseOpenDialogPayload>(new GiftsOpenDialogPayload(true, DialogPriority.Normal));
                }
            }
        }

        protected void Update()
        {
            if (_isToCheckMessages)
            {
                // Checked before adding deltaTime, so each poll runs about 30 seconds after
                // polling starts or after the previous poll.
                if (_currentTime >= CheckMessagesInterval)
                {
                    CheckMessages();
                    _currentTime = 0f;
                }
                _currentTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// Without the social feature the timed poll sends nothing, but the timer still resets.
        /// </summary>
        private void CheckMessages()
        {
            var accMgr = Resolve<IAccountManager>();
            var socialMgr = accMgr.SocialManager;
            var socialFeatureAvailable = socialMgr.IsSocialFeatureAvailable();
            if (socialFeatureAvailable)
            {
                FetchNetCommand.RequestFetch(socialMgr.GetAccessToken());
            }
        }

        /// <summary>
        /// Requests status for coin and spin gifts separately, once in Awake, only when the social
        /// feature is available then.
        /// </summary>
        private void GetGiftedFriends()
        {
            var accMgr = Resolve<IAccountManager>();
            var socialMgr = accMgr.SocialManager;
            var socialFeatureAvailable = socialMgr.IsSocialFeatureAvailable();
            if (socialFeatureAvailable)
            {
                FriendsGiftsStatusNetCommand.RequestFriendsGiftsStatus(SocialRequestType.CoinsGift, false, socialMgr.GetAccessToken());
                FriendsGiftsStatusNetCommand.RequestFriendsGiftsStatus(SocialRequestType.SpinGift, false, socialMgr.GetAccessToken());
            }
        }

        void OnLobbyPagesInitComplete(LobbyPagesInitComplete lobbyPagesInitComplete)
        {
            // Polls at once when the lobby pages finish; the 30-second timer is not reset.
            CheckMessages();
        }
    }
}
