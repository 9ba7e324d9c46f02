/*
 * Drives a Facebook session for the app over a publish/subscribe messenger. It starts login,
 * profile, friends, gift and invite requests by publishing payloads, and receives the replies
 * through handlers subscribed by name. Each outgoing request is paired with a 30-second
 * TimeoutRequest kept in a field. Whichever comes first, the real reply or the timeout, goes
 * through the same response handler, because the timeout path builds a synthetic error response.
 * After login the code fetches the profile, asks the server whether a guest sync is needed, and
 * then authenticates as guest or as the Facebook user. Sharing may first need a second login that
 * requests the publish permission.
 */
using System;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Routing;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads.TimeoutRequests;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Serialization;

namespace cyreno.SlotsClub.Assets.Common.Scripts.SocialManagers
{
    /// <summary>
    /// Handles Facebook account events. Replies arrive only after Subscribe has been called.
    /// Timeout subscriptions are added on demand each time a request starts.
    /// </summary>
    [MessengerConsumer(typeof(IFacebookAccountManager), true, false, true, InstantiateOnRegistration = true)]
    public class FacebookAccountManager : BaseSocialManager, IFacebookAccountManager
    {
        #region Consts

        /// <summary>
        /// Permission checked in every share permissions response and requested when it is missing,
        /// both through the explicit publish-permission request and through the login done for
        /// sharing.
        /// </summary>
        private const string PublishPermissions = "publish_actions";
        private const float RequestTimeoutSecs = 30f;

        /// <summary>
        /// Prefix joined with the numeric request type to form the data string sent with gift and
        /// invite requests. For example, a type value of 2 would produce "\"req_type\":2".
        /// </summary>
        private const string FbRequestSufix = "\"req_type\":";
        /// <summary>
        /// Key under which the gift request type is stored in the gift timeout's Params, so the
        /// timeout path can report the failure for the right gift kind.
        /// </summary>
        private const string TimeoutGiftTypeKey = "timeoutGifType";
        #endregion

        #region private Data
        /// <summary>
        /// Share request kept across the asynchronous permission callbacks. It is cleared only
        /// after it has been published.
        /// </summary>
        private ShareActionData _lastShareRequest;
        /// <summary>
        /// Each pending timeout field holds the exact instance that was published, so a timeout
        /// handler can match it by reference and ignore timeouts that belong to other requests.
        /// </summary>
        private TimeoutRequest _loginTimeoutRequest;
        private TimeoutRequest _requestMeTimeoutRequest;
        private TimeoutRequest _getAllFriendsTimeoutRequest;
        private TimeoutRequest _giftRequestTimeoutRequest;
        private TimeoutRequest _inviteRequestTimeoutRequest;

        /// <summary>
        /// Read permissions requested on every Login call.
        /// </summary>
        private readonly string[] _readPermissions = new[]
        { "user_birthday", "email", "user_friends" };

        #endregion

        #region Ctor

        public FacebookAccountManager()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Deep link text from the last successful deep link fetch. It stays null until the lobby
        /// has loaded after a successful login and the fetch has returned no error.
        /// </summary>
        public string DeepLinkStr { get; private set; }
        /// <summary>
        /// Profile of the logged-in user, parsed from the request-me reply. OnSyncNeededObjResponse
        /// reads its Id, so the request-me reply must arrive before the sync result.
        /// </summary>
        public MeRequestData MeRequestData { get; private set; }

        #endregion

        /// <summary>
        /// Wires the messenger replies to their handlers. Without this call no response, including
        /// the server's sync answer, reaches this manager.
        /// </summary>
        public void Subscribe()
        {
            Singleton<IMessenger, Messenger>.Default.Subscribe<SocialRequestPayload>(OnSendRequest);
            Singleton<IMessenger, Messenger>.Default.Subscribe<FBLoginResponse>(OnLoginResponse);
            Singleton<IMessenger, Messenger>.Default.Subscribe<FBRequestMeResponse>(OnRequestMeResponse);
            Singleton<IMessenger, Messenger>.Default.Subscribe<FBRequestPictureResponse>(OnRequestPictureResponse);
            Singleton<IMessenger, Messenger>.Default.Subscribe<FBAllFriendsResponse>(OnAllFriendsResponse);
            Singleton<IMessenger, Messenger>.Default.Subscribe<FBGiftResponse>(OnGiftAppRequestResponse);
            Singleton<IMessenger, Messenger>.Default.Subscribe<FBInviteResponse>(OnInviteAppRequestResponse);
            Singleton<IMessenger, Messenger>.Default.Subscribe<SyncNeededObj>(OnSyncNeededObjResponse);
        }

        #region Events

        /// <summary>
        /// Takes the login result, whether real or built by OnLoginTimeout. On success it moves on
        /// to the profile request, and on failure it reports a failed LoginResponsePayload.
        /// </summary>
        private void OnLoginResponse(FBLoginResponse fbLoginResponse)
        {
            // The pending timeout instance is published again and then dropped. With the field
            // null, a later TimeoutRequestExecution for it no longer matches in
            // OnLoginTimeoutExecution. When this handler runs from the timeout path, the field is
            // already null and this step is skipped.
            if (_loginTimeoutRequest != null)
            {
                Singleton<IMessenger, Messenger>.Default.Publish(_loginTimeoutRequest);
                _loginTimeoutRequest = null;
            }

            // Cancellation is checked before errors so that a user cancel is reported with
            // isLoginCanceled true and an empty error, not as a failure.
            if (fbLoginResponse.IsCanceled)
            {
                Singleton<IMessenger, Messenger>.Default.Publish(new LoginResponsePayload(
                            isLoginOk: false,
                            userId: string.Empty,
                            userSig: string.Empty,
                            error: string.Empty,
                            isLoginCanceled: true));
                return;
            }

            // Any error, including the timeout's "Login request timed out", is passed on in the
            // payload's error field.
            if (fbLoginResponse.IsNullOrWithError())
            {
                var error = fbLoginResponse.Error;
                LogHelper.LogError(LogOperationType.Facebook, "Facebook Login failed!\n" + error);
                Singleton<IMessenger, Messenger>.Default.Publish(new LoginResponsePayload(
                            isLoginOk: false,
                            userId: string.Empty,
                            userSig: string.Empty,
                            error: error,
                            isLoginCanceled: false));
                return;
            }

            // Registered on every successful login. The handler removes itself, so the deep link
            // is fetched once after each login, when the lobby pages finish initialising.
            Singleton<IMessenger, Messenger>.Default.Subscribe<LobbyPagesInitComplete>(OnLobbyInitComplete);

            // The profile request gets its own timeout, subscribed before the TimeoutRequest is
            // published so that an early expiry is not missed.
            Singleton<IMessenger, Messenger>.Default.Subscribe<TimeoutRequestExecution>(OnRequestMeTimeoutExecution);

            _requestMeTimeoutRequest = new TimeoutRequest(RequestTimeoutSecs);
            Singleton<IMessenger, Messenger>.Default.Publish(_requestMeTimeoutRequest);

            // The reply comes back as FBRequestMeResponse in OnRequestMeResponse.
            Singleton<IMessenger, Messenger>.Default.Publish(new FBRequestMePayload());
        }

        private void OnLobbyInitComplete(LobbyPagesInitComplete obj)
        {
            // Only grab the deep link once, after the main lobby loads
            Singleton<IMessenger, Messenger>.Default.Unsubscribe<LobbyPagesInitComplete>(OnLobbyInitComplete);
            // Asks the Facebook SDK for the deep link. The result is handled asynchronously in
            // OnFBGetDeepLink.
            FB.GetDeepLink(OnFBGetDeepLink);
        }

        /// <summary>
        /// Stores the deep link and passes it to the game router. On an SDK error it only logs and
        /// leaves DeepLinkStr unchanged.
        /// </summary>
        private void OnFBGetDeepLink(FBResult r)
        {

            if (!string.IsNullOrEmpty(r.Error))
            {
                LogHelper.LogError(LogOperationType.Facebook, string.Format("FBGetDeepError: {0}", r.Error));
                return;
            }
            LogHelper.Log(LogOperationType.Facebook, string.Format("FBDeepLink: {0}", r.Text), LogTarget.Console);

            DeepLinkStr = r.Text;

            Singleton<IMessenger, Messenger>.Default.Publish(new GameRouterPayload(r.Text));
        }

        /// <summary>
        /// Ignores timeouts of other requests. For its own timeout it clears the field and
        /// unsubscribes before building the synthetic failure, so the failure passes through
        /// OnRequestMeResponse only once.
        /// </summary>
        private void OnRequestMeTimeoutExecution(TimeoutRequestExecution timeoutRequestExecution)
        {
            if (!ReferenceEquals(timeoutRequestExecution.TimeoutRequest, _requestMeTimeoutRequest))
            {
                return;
            }
            _requestMeTimeoutRequest = null;
            Singleton<IMessenger, Messenger>.Default.Unsubscribe<TimeoutRequestExecution>(OnRequestMeTimeoutExecution);
            OnRequestMeTimeout();
        }

        /// <summary>
        /// Second step of login: parses the profile and asks the server whether a guest account
        /// must be synced. The answer arrives later as SyncNeededObj.
        /// </summary>
        private void OnRequestMeResponse(FBRequestMeResponse fbRequestMeResponse)
        {
            if (_requestMeTimeoutRequest != null)
            {
                Singleton<IMessenger, Messenger>.Default.Publish(_requestMeTimeoutRequest);
                _requestMeTimeoutRequest = null;
            }

            // Both a null reply and an error reply, including the timeout, end login with a failed
            // LoginResponsePayload. The error text is only logged, and the payload's error field
            // stays empty.
            if (fbRequestMeResponse.IsNullOrWithError())
            {
                var error = fbRequestMeResponse == null ? "fbRequestMeResponse is null" : fbRequestMeResponse.Error;
                LogHelper.LogError(LogOperationType.Facebook, "Request me failed!\n" + error);
                Singleton<IMessenger, Messenger>.Default.Publish(new LoginResponsePayload(
                            isLoginOk: false,
                            userId: string.Empty,
                            userSig: string.Empty,
                            error: string.Empty,
                            isLoginCanceled: false));
                return;
            }

            // Must be set before the sync answer arrives, because OnSyncNeededObjResponse uses
            // MeRequestData.Id for Facebook authentication.
            MeRequestData = fbRequestMeResponse.ResponseJson.CreateDataObj<MeRequestData>();

            SyncGuestNetCommand.IsSyncNeeded(MeRequestData.Id); //the result of is sync needed is in the sync object on the server
            

     }

        /// <summary>
        /// Third step of login. A sync is needed only when the flag is set and the object carries
        /// no error. In every other case, including an erroneous sync object, the user is
        /// authenticated as a Facebook user with the stored profile id and the wrapper's current
        /// token.
        /// </summary>
        private void OnSyncNeededObjResponse(SyncNeededObj syncNeededObj)
        {
            if (syncNeededObj.IsSyncNeeded && !syncNeededObj.IsErroneous())
            {
                var accountManager = IocManager.Default.Resolve<IAccountManager>();
                // Flag set on the shared account manager before guest authentication starts, so
                // that other code can see a guest sync is underway.
                accountManager.IsGuestSyncInProgress = true;

                AuthNetCommand.AuthGuest();
            }
            else
            {
                //the user is a regular user, just auth it as a facebook user
                AuthNetCommand.AuthFacebook(MeRequestData.Id, GetAccessToken());
            }
        }

        private void OnRequestPictureResponse(FBRequestPictureResponse fbRequestPictureResponse)
        {
            if (fbRequestPictureResponse.IsNullOrWithError())
            {
                var error = fbRequestPictureResponse.Error;
                LogHelper.LogError(LogOperationType.Facebook, "Request me failed!\n" + error);
                return;
            }

            var meDataRequest = new UserPictureDataPayload(fbRequestPictureResponse.ResponseJson.CreateDataObj<UserPicturePayloadData>());
            Singleton<IMessenger, Messenger>.Default.Publish(meDataRequest);
        }

        /// <summary>
        /// Turns the friends reply, or its timeout, into an AllSocialFriendsEventPayload that
        /// carries either the parsed friends or an error message.
        /// </summary>
        private void OnAllFriendsResponse(FBAllFriendsResponse fbAllFriendsResponse)
        {
            if (_getAllFriendsTimeoutRequest != null)
            {
                Singleton<IMessenger, Messenger>.Default.Publish(_getAllFriendsTimeoutRequest);
                _getAllFriendsTimeoutRequest = null;
            }

            // A null reply is handled explicitly here, so the error text reads
            // "fbAllFriendsResponse is null" and does not dereference the reply.
            if (fbAllFriendsResponse.IsNullOrWithError())
            {
                var error = fbAllFriendsResponse != null ? fbAllFriendsResponse.Error : "fbAllFriendsResponse is null";
                Singleton<IMessenger, Messenger>.Default.Publish(new AllSocialFriendsEventPayload { Error = "Request all friends failed!" + error });
                return;
            }

            var socialFriendsData = fbAllFriendsResponse.ResponseJson.CreateDataObj<AllFriendsData>();
            Singleton<IMessenger, Messenger>.Default.Publish(new AllSocialFriendsEventPayload { SocialFriendsData = socialFriendsData, });
        }

        /// <summary>
        /// Sends a gift or invite app request to the payload's recipients, arms a matching timeout,
        /// and then records metrics. Request types other than the three handled cases send nothing
        /// but are still counted in metrics.
        /// </summary>
        private void OnSendRequest(SocialRequestPayload socialRequestPayload)
        {
            var socialRequestType = (int)socialRequestPayload.SocialRequestType;
            var currRequestMessage = FacebookRequestData.RequestMessagesByType[socialRequestPayload.SocialRequestType];

            // The array has one slot per recipient, so the indexes stay aligned with Recipients
            // even when an entry is skipped. A skipped slot stays null.
            var filteredFriends = new string[socialRequestPayload.Recipients.Count];

            for (int i = 0; i < socialRequestPayload.Recipients.Count; i++)
            {
                var currPayloadFriendIdentifier = socialRequestPayload.Recipients[i];
                // Recipients of the form "prefix:id" are reduced to the part after the colon. For
                // example, "fb:123" becomes "123", while "123" is used unchanged.
                if (currPayloadFriendIdentifier.Contains(":"))
                {
                    var splittedArray = currPayloadFriendIdentifier.Split(':');

                    // An identifier with more than one colon, such as "a:b:c", splits into three
                    // parts and is skipped, leaving null in that slot.
                    if (splittedArray.Length != 2)
                    {
                        continue;
                    }

                    filteredFriends[i] = splittedArray[1];
                }
                else
                {
                    filteredFriends[i] = currPayloadFriendIdentifier;
                }
            }

            // Coins and spin gifts share one timeout field, so a second gift sent before the first
            // resolves replaces the pending instance. Only the newer one can then match in
            // OnGiftRequestTimeoutExecution.
            switch (socialRequestPayload.SocialRequestType)
            {
                case SocialRequestType.CoinsGift:
                case SocialRequestType.SpinGift:
                    Singleton<IMessenger, Messenger>.Default.Subscribe<TimeoutRequestExecution>(OnGiftRequestTimeoutExecution);
                    _giftRequestTimeoutRequest = new TimeoutRequest(RequestTimeoutSecs);
                    // The request type is stored with the timeout so that
                    // OnGiftRequestTimeoutExecution can rebuild a failure for the same gift kind.
                    _giftRequestTimeoutRequest.Params.Add(TimeoutGiftTypeKey, socialRequestPayload.SocialRequestType);
                    Singleton<IMessenger, Messenger>.Default.Publish(_giftRequestTimeoutRequest);

                    Singleton<IMessenger, Messenger>.Default.Publish(
                        new FBGiftAppRequestPayload(
                            (int)socialRequestPayload.SocialRequestType,
                            currRequestMessage,
                            filteredFriends,
                            null,
                            null,
                            null,
                            FbRequestSufix + socialRequestType,
                            string.Empty));
                    break;

                // Invites use a separate timeout field and handler, so a pending invite and a
                // pending gift time out independently.
                case SocialRequestType.RequestInvite:
                    Singleton<IMessenger, Messenger>.Default.Subscribe<TimeoutRequestExecution>(OnInviteRequestTimeoutExecution);
                    _inviteRequestTimeoutRequest = new TimeoutRequest(RequestTimeoutSecs);
                    Singleton<IMessenger, Messenger>.Default.Publish(_inviteRequestTimeoutRequest);

                    Singleton<IMessenger, Messenger>.Default.Publish(new FBInviteAppRequestPayload(
                        currRequestMessage,
                        filteredFriends,
                        null,
                        null,
                        null,
                        FbRequestSufix + socialRequestType,
                        string.Empty));
                    break;
            }

            //Metrics
            HandleMetrics(socialRequestPayload, filteredFriends, currRequestMessage);
        }

        /// <summary>
        /// Reports the social request to the metrics service. The friend count is the length of the
        /// filtered array, null slots included. Any exception is logged and swallowed, so a metrics
        /// failure cannot undo a request that has already been published.
        /// </summary>
        private static void HandleMetrics(SocialRequestPayload socialRequestPayload, string[] requestFriends, string requestMessage)
        {
            try
            {
                var metricsData = IocManager.Default.Resolve<IMetricsData>();
                metricsData.FBActionType = socialRequestPayload.SocialRequestType.ToString();
                metricsData.FBNumOfFriendsContacted = requestFriends.Length;
                metricsData.FBActionTitle = requestMessage;
                metricsData.SendFacebookActionMetric();
            }
            catch (Exception e)
            {
                LogHelper.LogException(LogOperationType.Trace, "Exception at sending metrics data", e);
            }
        }

        /// <summary>
        /// Resolves a gift request from the real reply or from the timeout. The request type is
        /// taken from the reply's GiftType, which the timeout path fills from the stored Params.
        /// </summary>
        private void OnGiftAppRequestResponse(FBGiftResponse fbAppRequestResponse)
        {
            if (_giftRequestTimeoutRequest != null)
            {
                Singleton<IMessenger, Messenger>.Default.Publish(_giftRequestTimeoutRequest);
                _giftRequestTimeoutRequest = null;
            }

            if (fbAppRequestResponse.IsNullOrWithError())
            {
                var error = fbAppRequestResponse != null ? fbAppRequestResponse.Error : "fbAppRequestResponse is null";
                // When the reply itself is null, no gift type is available, so CoinsGift is
                // reported.
                var giftType = fbAppRequestResponse != null ? (SocialRequestType)fbAppRequestResponse.GiftType : SocialRequestType.CoinsGift;
                Singleton<IMessenger, Messenger>.Default.Publish(new AppRequestEventPayload { SocialRequestType = giftType, Error = "Gift app request failed!" + error });
                return;
            }

            LogHelper.Log(LogOperationType.Facebook, "App Request result:\n" + fbAppRequestResponse.ResponseJson, LogTarget.Console);

            Singleton<IMessenger, Messenger>.Default.Publish(
                new AppRequestEventPayload
                {
                    SocialRequestType = (SocialRequestType)fbAppRequestResponse.GiftType,
                    AppRequestResponseData = fbAppRequestResponse.AppRequestResponseData
                });
        }

        /// <summary>
        /// Resolves an invite request. Every outcome, success or failure, is reported with the type
        /// RequestInvite.
        /// </summary>
        private void OnInviteAppRequestResponse(FBInviteResponse fbInviteResponse)
        {
            if (_inviteRequestTimeoutRequest != null)
            {
                Singleton<IMessenger, Messenger>.Default.Publish(_inviteRequestTimeoutRequest);
                _inviteRequestTimeoutRequest = null;
            }

            if (fbInviteResponse.IsNullOrWithError())
            {
                var error = fbInviteResponse != null ? fbInviteResponse.Error : "fbAppRequestResponse is null";
                Singleton<IMessenger, Messenger>.Default.Publish(new AppRequestEventPayload { SocialRequestType = SocialRequestType.RequestInvite, Error = "Invite app request failed!" + error });
                return;
            }

            LogHelper.Log(LogOperationType.Facebook, "App Request result:\n" + fbInviteResponse.ResponseJson, LogTarget.Console);
            Singleton<IMessenger, Messenger>.Default.Publish(new AppRequestEventPayload { SocialRequestType = SocialRequestType.RequestInvite, AppRequestResponseData = fbInviteResponse.AppRequestResponseData });
        }

        #endregion

        public override bool IsSocialFeatureAvailable()
        {
            return true;
        }

        /// <summary>
        /// First step of login: arms the login timeout, then asks for the read permissions. The
        /// reply goes to OnLoginResponse.
        /// </summary>
        public override void Login()
        {
            Singleton<IMessenger, Messenger>.Default.Subscribe<TimeoutRequestExecution>(OnLoginTimeoutExecution);
            _loginTimeoutRequest = new TimeoutRequest(RequestTimeoutSecs);
            Singleton<IMessenger, Messenger>.Default.Publish(_loginTimeoutRequest);
            Singleton<IMessenger, Messenger>.Default.Publish(new FBLoginPayload(_readPermissions));
        }

        public override void Logout()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new FBLogoutPayload());
        }

        /// <summary>
        /// Reads the current token from the Facebook wrapper each time it is called, so it reflects
        /// any re-login done for publish permissions.
        /// </summary>
        public override string GetAccessToken()
        {
            var fbManager = IocManager.Default.Resolve<IFacebookWrapper>();
            var accessToken = fbManager.AccessToken;
            return accessToken;
        }


        /// <summary>
        /// Arms a timeout and requests the friend list. The reply, or the timeout's synthetic
        /// error, arrives in OnAllFriendsResponse.
        /// </summary>
        public override void GetAllFriends()
        {
            Singleton<IMessenger, Messenger>.Default.Subscribe<TimeoutRequestExecution>(OnGetAllFriendsExecution);
            _getAllFriendsTimeoutRequest = new TimeoutRequest(RequestTimeoutSecs);
            Singleton<IMessenger, Messenger>.Default.Publish(_getAllFriendsTimeoutRequest);

            Singleton<IMessenger, Messenger>.Default.Publish(new FBGetAllFriendsPayload());

        }

        public void RequestPublishPermissions()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new FBPermissionsRequestPayload(PublishPermissions));
        }

        public override void GetUserPictureUrl(int height, int width)
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new FBRequestPicturePayload(height, width));
        }

        /// <summary>
        /// Starts sharing: the request is kept while the wrapper reports the granted permissions.
        /// HandlePermissionsResponseShare either publishes the share right away or first logs in
        /// again asking for the publish permission.
        /// </summary>
        public override void ShareUserActivity(ShareActionData shareActionData)
        {
            _lastShareRequest = shareActionData;
            var fbManager = IocManager.Default.Resolve<IFacebookWrapper>();
            fbManager.RequestPermissions(HandlePermissionsResponseShare);
        }

        /// <summary>
        /// Runs after the login that asks for publish permission. Its own arguments are ignored,
        /// and the permissions are queried again, with the result handled by
        /// HandlePermissionsResponseLogin.
        /// </summary>
        private void LoginWithPublishPermissionRequestHandler(string response, string error)
        {
            var fbManager = IocManager.Default.Resolve<IFacebookWrapper>();
            fbManager.RequestPermissions(HandlePermissionsResponseLogin);
        }

        /// <summary>
        /// If the publish permission is already granted, the share goes out. Otherwise a login that
        /// asks for it is started. On an error it only logs, and the pending share stays stored.
        /// </summary>
        private void HandlePermissionsResponseShare(string response, string error)
        {
            if (!error.IsNullOrEmpty())
            {
                BaseLogHelper.LogError("Error at FacebookManager", error, LogTarget.Console | LogTarget.File);
                return;
            }

            var isGranted = FacebookAccountManagerHelper.CheckResponseIfPermissionsGranted(response, PublishPermissions);

            if (isGranted)
            {
                ContinueToShareUserActivity();
            }
            else
            {
                LoginWithRequestPublishPermission();
            }
        }

        /// <summary>
        /// Second permission check, made after the extra login. The share proceeds only when the
        /// permission is now granted. If it is still missing, nothing is sent and no further login
        /// is tried.
        /// </summary>
        private void HandlePermissionsResponseLogin(string response, string error)
        {
            if (!error.IsNullOrEmpty())
            {
                BaseLogHelper.LogError("Error at FacebookManager", error, LogTarget.Console | LogTarget.File);
                return;
            }

            var isGranted = FacebookAccountManagerHelper.CheckResponseIfPermissionsGranted(response, PublishPermissions);

            if (isGranted)
            {
                // The extra login can change the access token, so the stored share request gets
                // the current one before it is published.
                UpdateAccessTokenInLastShareAction();
                ContinueToShareUserActivity(); 
            }
        }

        /// <summary>
        /// Publishes the stored share at most once. Metrics run before the field is cleared because
        /// HandleMetrics reads _lastShareRequest.
        /// </summary>
        private void ContinueToShareUserActivity()
        {
            if (_lastShareRequest == null)
                return;

            ShareActionNetCommand.PublishAction(_lastShareRequest);
            HandleMetrics();
            _lastShareRequest = null;
        }

        /// <summary>
        /// Reports a share action to the metrics service, using the pending share request's action,
        /// trigger and dialog values. No friends are counted for a share. Exceptions are logged and
        /// swallowed.
        /// </summary>
        private void HandleMetrics()
        {
            try
            {
                var metricsData = IocManager.Default.Resolve<IMetricsData>();
                metricsData.FBActionType = "Share " + _lastShareRequest.ShareAction;
                metricsData.FBActionTitle = string.Empty;
                metricsData.FBTriggerAction = _lastShareRequest.TriggerAction;
                metricsData.FBDialogTrigger = _lastShareRequest.DialogTrigger;
                metricsData.FBNumOfFriendsContacted = 0;
                metricsData.SendFacebookActionMetric();
            }
            catch (Exception e)
            {
                LogHelper.LogException(LogOperationType.Trace, "Exception at sending metrics data", e);
            }
        }

        private void UpdateAccessTokenInLastShareAction()
        {
            var fbManager = IocManager.Default.Resolve<IFacebookWrapper>();
            _lastShareRequest.UpdateAccessToken(fbManager.AccessToken);
        }

        private void LoginWithRequestPublishPermission()
        {
            var fbManager = IocManager.Default.Resolve<IFacebookWrapper>();
            fbManager.DoLoginWithPermissionsRequest(PublishPermissions, LoginWithPublishPermissionRequestHandler);
        }

        #region Timeout Events

        /// <summary>
        /// Matches only the current login timeout instance. It clears the field first, so that
        /// OnLoginResponse does not publish it again, and then routes a synthetic error through the
        /// normal login path.
        /// </summary>
        private void OnLoginTimeoutExecution(TimeoutRequestExecution timeoutRequestExecution)
        {
            if (!ReferenceEquals(timeoutRequestExecution.TimeoutRequest, _loginTimeoutRequest))
            {
                return;
            }
            _loginTimeoutRequest = null;
            Singleton<IMessenger, Messenger>.Default.Unsubscribe<TimeoutRequestExecution>(OnLoginTimeoutExecution);
            OnLoginTimeout();
        }

        /// <summary>
        /// The synthetic reply has isCanceled false and a non-empty error, so OnLoginResponse
        /// reports it as a failed login rather than a cancel.
        /// </summary>
        private void OnLoginTimeout()
        {
            OnLoginResponse(new FBLoginResponse(
                responseJson: string.Empty,
                error: "Login request timed out",
                isCanceled: false));
        }

        private void OnRequestMeTimeout()
        {
            OnRequestMeResponse(new FBRequestMeResponse(
                responseJson: string.Empty,
                error: "RequestMe request timed out"));
        }

        private void OnGetAllFriendsExecution(TimeoutRequestExecution timeoutRequestExecution)
        {
            if (!ReferenceEquals(timeoutRequestExecution.TimeoutRequest, _getAllFriendsTimeoutRequest))
            {
                return;
            }
            _getAllFriendsTimeoutRequest = null;
            Singleton<IMessenger, Messenger>.Default.Unsubscribe<TimeoutRequestExecution>(OnGetAllFriendsExecution);
            OnGetAllFriendsTimeout();
        }

        private void OnGetAllFriendsTimeout()
        {
            OnAllFriendsResponse(new FBAllFriendsResponse(
                responseJson: string.Empty,
                error: "GetAllFriends request timed out"));
        }


        private void OnGiftRequestTimeoutExecution(TimeoutRequestExecution timeoutRequestExecution)
        {
            if (!ReferenceEquals(timeoutRequestExecution.TimeoutRequest, _giftRequestTimeoutRequest))
            {
                return;
            }
            _giftRequestTimeoutRequest = null;
            Singleton<IMessenger, Messenger>.Default.Unsubscribe<TimeoutRequestExecution>(OnGiftRequestTimeoutExecution);

            // The value stored in OnSendRequest under this key is the request type, unboxed here
            // to its integer value for the synthetic reply.
            var giftType = timeoutRequestExecution.TimeoutRequest.Params[TimeoutGiftTypeKey];
            OnGiftRequestTimeout((int)giftType);
        }

        /// <summary>
        /// The synthetic gift reply has no response data, so OnGiftAppRequestResponse takes its
        /// error branch.
        /// </summary>
        private void OnGiftRequestTimeout(int giftType)
        {
            OnGiftAppRequestResponse(new FBGiftResponse(
                giftType: giftType,
                appRequestResponseData: null,
                responseJson: string.Empty,
                error: "GiftRequest request timed out"));
        }

        private void OnInviteRequestTimeoutExecution(TimeoutRequestExecution timeoutRequestExecution)
        {
            if (!ReferenceEquals(timeoutRequestExecution.TimeoutRequest, _inviteRequestTimeoutRequest))
            {
                return;
            }
            _inviteRequestTimeoutRequest = null;
            Singleton<IMessenger, Messenger>.Default.Unsubscribe<TimeoutRequestExecution>(OnInviteRequestTimeoutExecution);
            OnInviteRequestTimeout();
        }

        /// <summary>
        /// Builds an invite reply with an error and no data, so OnInviteAppRequestResponse reports
        /// a failed RequestInvite.
        /// </summary>
        private void OnInviteRequestTimeout()
        {
            OnInviteAppRequestResponse(new FBInviteResponse(
                 appRequestResponseData: null,
                responseJson: string.Empty,
                error: "InviteRequest request timed out"));
        }

        #endregion
    }
}
