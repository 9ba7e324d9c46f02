/*
 * Tracks the push-notification channel token through retrieval, login and server registration.
 * RegisterChannelIfNeededAsync asks the subclass for a channel through IsNewChannelNeeded and
 * RetrieveChannelAsync. The subclass reports the channel through OnChannelRetrieved, which sends
 * it to the server once login has completed, while LoginComplete sends a token that was already
 * retrieved. The server's NotificationChannel reply arrives through the messenger and stores the
 * token in PlayerPrefs only when it carries no error, and bonus pot status messages activate the
 * member bonus service with the Lobby servlet URL.
 */
using System;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Common.U3D.Mixpanel.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;

namespace cyreno.SlotsClub.Common.U3D.Notifications {
	/// <summary>
    /// Base implementation of notification manager,
    /// Instead of per-platform retrieveToken implementation,
    /// this class requests the channel and store it on disk
    /// in order to identify when the channel has changed.
    /// 
    /// If needed, the new channel token is sent to
    /// each concurrent implementation of the notification
    /// manager
    /// </summary>
    public abstract class NotificationManagerBase : INotificationManager
    {
        #region Constants
        private const string ChannelKey = "NotificationManagerBase.ChannelKey";
        #endregion

        #region INotificationManager Methods
        public virtual string NotificationToken { get; private set; }
        public bool IsTokenRequestPending { get; private set; }
        public bool IsNewToken { get; private set; }
        public bool IsLoginComplete { get; private set; }

        public abstract void StoreUserData(string userId, string userSignature);
        public abstract void ActivateMemberBonusService(string serviceAddress, int minimumCollectAmount);

        public void RegisterChannelIfNeededAsync()
        {
            if (IsNewChannelNeeded())
            {
                // Set before the call so that a LoginComplete arriving during retrieval waits for
                // OnChannelRetrieved instead of sending a stale or empty token.
                IsTokenRequestPending = true;
                RetrieveChannelAsync();
            }
        }

        public void LoginComplete()
        {
            IsLoginComplete = true;

            // if a token request is currently in progress,
            // the token send shouldn't be triggered.
            if (IsTokenRequestPending)
            {
                return;
            }

            // A token retrieved before login was held back by OnChannelRetrieved, so it is sent
            // now. Without one, retrieval starts if the subclass says a channel is needed.
            if (IsNewToken)
            {
                SendTokenToServer();
            }
            else
            {
                RegisterChannelIfNeededAsync();
            }
        }
        #endregion

        #region Protected Virtual Methods
        protected abstract void RetrieveChannelAsync();
        protected abstract bool IsNewChannelNeeded();

        /// <summary>
        /// Subscriptions are made in the constructor, so every instance listens for bonus pot
        /// status and channel reply messages from the moment it is created.
        /// </summary>
        protected NotificationManagerBase()
        {
            Singleton<IMessenger, Messenger>.Default.Subscribe<BonusPotStatusObj>(OnBonusPotStatusObj);
            Singleton<IMessenger, Messenger>.Default.Subscribe<NotificationChannelEventPayload>(OnNotificationChannelEventPayload);
        }

        protected void OnChannelRetrieved(string channel)
        {
            NotificationToken = channel;
            IsTokenRequestPending = false;
            IsNewToken = true;

            // report a successful push notification registration mixpanel event
            var mixpanelManager = IocManager.Default.Resolve<IMixpanelManager>();
            mixpanelManager.OnNewChannelToken(NotificationToken);

            // Before login the token is only kept; LoginComplete sends it later.
            if (IsLoginComplete)
            {
                SendTokenToServer();
            }
        }
        #endregion

        #region BonusPot methods
        private void OnBonusPotStatusObj(BonusPotStatusObj bonusPotStatusObj)
        {
            var networkClientCore = IocManager.Default.Resolve<BRIRENEX.Common.Network.Interfaces.INetworkClientCore>();
            var serviceAddress = networkClientCore.GetServletByCommand("GetBonusPotStatus");

            // The service address is the URL that GetBonusPotStatus resolves to, the Lobby servlet
            // on the game server, and MinAmount is cast to int.
            ActivateMemberBonusService(serviceAddress, (int)bonusPotStatusObj.MinAmount);
        }
        #endregion

        #region Token Management
        private void StoreChannel(string channel)
        {
            PlayerPrefs.SetString(ChannelKey, channel);
            PlayerPrefs.Save();
        }

        protected string GetLastChannel()
        {
            var token = PlayerPrefs.GetString(ChannelKey, string.Empty);
            return token;
        }

        protected bool IsChannelStored()
        {
            var token = PlayerPrefs.GetString(ChannelKey, string.Empty);
            return !token.IsNullOrEmpty();
        }

        protected void SendTokenToServer()
        {
            NotificationChannelNetCommand.SendChannelToServer(NotificationToken);
        }
        #endregion

        #region Event Handlers
        private void OnNotificationChannelEventPayload(NotificationChannelEventPayload notificationChannelEventPayload)
        {
            if(notificationChannelEventPayload.Error!=null)
            {
                return;
            }

            // Stored only after the server accepted the channel, so GetLastChannel and
            // IsChannelStored report the last registered channel, not merely the last retrieved
            // one.
            StoreChannel(NotificationToken);
        }
        #endregion
    }
}
