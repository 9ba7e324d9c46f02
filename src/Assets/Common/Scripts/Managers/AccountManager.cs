/*
 * Routes login, logout and reset messages to the active social account service and resets the
 * session data. It also caches the user's profile picture and the list of social friends. Handlers
 * are wired in Subscribe and communicate with the rest of the game only through published payloads
 * and resolved services. A login request picks the guest or Facebook service and stores it in
 * SocialManager. The friends request and logout handlers then act through that stored service, so
 * a login has to come before them. ResetSessionData clears the cached picture and friends so they
 * are fetched again on the next session.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook;
using cyreno.SlotsClub.Common.U3D.Social.Common;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
    using System.Collections.Generic;
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Network.Interfaces;

    /// <summary>
    /// Registered as IAccountManager in Awake so that other components can resolve it.
    /// </summary>
    public class AccountManager : ManagerBase, IAccountManager
    {
        private const int DefaltUserPictureHeight = 81;
        private const int DefaltUserPictureWidth = 81;

        private Texture2D _userProfilePicture;
        private bool _isPictureRequestInProgress;

        private List<SocialFriendDataObject> _allSocialFriends;
        private string _guestUserId;
        private string _guestSig;

        /// <summary>
        /// Lazily loaded: the first read returns null and starts a picture request. Later reads
        /// return null until PictureRequestCallback stores the texture.
        /// </summary>
        public Texture2D UserProfilePicture
        {
            get
            {
                if (_userProfilePicture == null && !_isPictureRequestInProgress)
                {
                    // Set before sending so that repeated reads in the same frame or while waiting
                    // do not send duplicate requests.
                    _isPictureRequestInProgress = true;
                    var userData = Resolve<IUserData>();
                    string pictureUrl = userData.BasicUserData.ImgUrl;
                    var networkClient = Resolve<INetworkClientCore>();
                    networkClient.SendPictureRequest(pictureUrl, gameObject, PictureRequestCallback, true);
                }
                return _userProfilePicture;
            }
        }

        public bool IsReloginToFacebook { get; set; }

        public bool IsGuestSyncInProgress { get; set; }

        public ISocialManager SocialManager { get; private set; }


        #region Initialization

        protected override void Awake()
        {
            base.Awake();
            Register<IAccountManager>(this);
        }

        public override void Subscribe()
        {
            Subscribe<LoginRequestSocialPayload>(OnLoginRequest);
            Subscribe<LogoutSocialPayload>(OnLogout);
            Subscribe<ResetAccountManagerPayload>(OnReset);
            Subscribe<RequestAllFriendsSocialPayload>(OnRequestAllFriends);
            Subscribe<AllSocialFriendsEventPayload>(OnAllFriendsReceive);
            Subscribe<GuestSyncSocialPayload>(OnGuestSyncSocialEvent);
            Subscribe<UserPictureDataPayload>(OnUserPictureDataPayload);
        }
        #endregion

        #region Data access
        
        private void OnUserPictureDataPayload(UserPictureDataPayload userPictureDataPayload)
        {
            var networkClient = Resolve<INetworkClientCore>();
            networkClient.SendPictureRequest(userPictureDataPayload.UserPictureData.Data.PictureUrl, gameObject, PictureRequestCallback, true);
        }

        /// <summary>
        /// Shared by both picture requests: stores the texture, announces it through
        /// UserPictureUpdatedPayload, then clears the in-progress flag so a later null picture can
        /// be requested again.
        /// </summary>
        private void PictureRequestCallback(Texture2D texture2D)
        {
            _userProfilePicture = texture2D;
            Publish(new UserPictureUpdatedPayload(_userProfilePicture));
            _isPictureRequestInProgress = false;
        }
        
        /// <summary>
        /// Answers from the cached list when one exists. Otherwise it asks the current social
        /// service, whose result is expected to come back as an AllSocialFriendsEventPayload
        /// handled by OnAllFriendsReceive.
        /// </summary>
        private void OnRequestAllFriends(RequestAllFriendsSocialPayload allFriendsSocialPayload)
        {
            if (_allSocialFriends == null)
            {
                SocialManager.GetAllFriends();
            }
            else
            {
                // This manager is itself subscribed to AllSocialFriendsEventPayload, so this
                // publish also reaches OnAllFriendsReceive.
                Publish(new AllSocialFriendsEventPayload {SocialFriendsData = new AllFriendsData {SocialFriendsList = _allSocialFriends}});
            }
        }

        /// <summary>
        /// Only an error-free result replaces the cache. A failed fetch leaves it null, so the next
        /// request asks the social service again.
        /// </summary>
        private void OnAllFriendsReceive(AllSocialFriendsEventPayload friendsData)
        {
            if (friendsData.Error == null)
            {
                _allSocialFriends = friendsData.SocialFriendsData.SocialFriendsList;
            }
        }

        #endregion

        #region GuestSync
        
        private void OnGuestSyncSocialEvent(GuestSyncSocialPayload guestSyncSocialPayload)
        {
        }

        private void OnUserSyncFBLogin(LoginResponsePayload loginResponsePayload)
        {
            if (!loginResponsePayload.IsLoginOk)
            {
                Unsubscribe<LoginResponsePayload>(OnUserSyncFBLogin);
                Unsubscribe<MeRequestData>(OnMeRequestData);
                Publish(new GuestSyncEventPayload { Error = "Facebook login failed" });
            }
        }

        private void OnMeRequestData(MeRequestData meRequestData)
        {
            Unsubscribe<LoginResponsePayload>(OnUserSyncFBLogin);
            Unsubscribe<MeRequestData>(OnMeRequestData);
        }
        #endregion

        #region Subscribe handlers
        private void OnReset(ResetAccountManagerPayload resetAccountManager)
        {
            ResetSessionData();
        }

        /// <summary>
        /// Logs the current account type before it is overwritten, chooses the default type for the
        /// next login, clears the session and sends the player back to the login screen.
        /// </summary>
        private void OnLogout(LogoutSocialPayload logoutSocialPayload)
        {
            var localData = Resolve<ILocalDataSettings>();
            var configurationManager = Resolve<IConfigurationManager>();

            LogHelper.Log(LogOperationType.Trace, $"Logging out from {localData.AccountType}", LogTarget.Console | LogTarget.File);

            // When the configuration's sandbox debug flag is set, the next login defaults to
            // Facebook. Otherwise it defaults to Guest.
            localData.AccountType = configurationManager.ConfigurationData.AppConfigParameters.DebugParameters.IsSandbox ? AccountType.Facebook : AccountType.Guest;
            ResetSessionData();
            Publish(new TransitionToLoginPayload(LoaderType.Particle, true));
        }
        #endregion

        /// <summary>
        /// Shared by reset and logout. The social service is logged out and dropped first, so a new
        /// login request must pick one again.
        /// </summary>
        private void ResetSessionData()
        {
            if (SocialManager != null)
            {
                SocialManager.Logout();
                SocialManager = null;
            }

            // Clearing the cached picture lets the UserProfilePicture getter send a new request
            // for the next user.
            _userProfilePicture = null;
            _allSocialFriends = null;
            var userData = Resolve<IUserData>();
            userData.Reset();
            var gameManager = Resolve<IGameManager>();
            gameManager.Reset();
            var globalNetworkData = Resolve<IGlobalNetworkData>();
            globalNetworkData.Reset();
            var lobbyData = Resolve<ILobbyData>();
            lobbyData.Reset();
            var localDataSettings = Resolve<ILocalDataSettings>();
            localDataSettings.Reset();
            var hotSymbolsManager = Resolve<IHotSymbolsManager>();
            hotSymbolsManager.Reset();
            var rateUsManager = Resolve<IRateUsManager>();
            rateUsManager.Reset();
            var bonusData = Resolve<IBonusData>();
            bonusData.Reset();
        }

        /// <summary>
        /// Account types other than Guest and Facebook fall through the switch without a login
        /// attempt.
        /// </summary>
        private void OnLoginRequest(LoginRequestSocialPayload loginRequestSocialPayload)
        {
            LogHelper.Log(LogOperationType.Trace, $"Trying to login to [{loginRequestSocialPayload.AccountType}]", LogTarget.Console | LogTarget.File);
            switch (loginRequestSocialPayload.AccountType)
            {
                case AccountType.Guest:
                    GuestLoginRequest();
                    break;
                case AccountType.Facebook:
                    FacebookLoginRequest();
                    break;
            }
        }

        /// <summary>
        /// Replaces SocialManager with the guest service before logging in, so friend requests and
        /// logout act on this account.
        /// </summary>
        private void GuestLoginRequest()
        {
            SocialManager = Resolve<IGuestAccountManager>();
            SocialManager.Login();
        }

        private void FacebookLoginRequest()
        {
            SocialManager = Resolve<IFacebookAccountManager>();
            SocialManager.Login();
        }
    }
}
