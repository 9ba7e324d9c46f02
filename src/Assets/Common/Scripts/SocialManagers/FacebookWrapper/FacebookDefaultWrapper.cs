/*
 * Connects messenger payloads to the Facebook SDK. Subscribe links each payload type to a handler
 * that calls FB.Login, FB.API or FB.AppRequest. Each SDK callback turns the FBResult into a
 * response object and publishes it through Messenger.Default. Login runs as a chain: OnLogin
 * stores the requested scope and initializes the SDK if needed. It then logs in, reads
 * /me/permissions, asks again only for scope entries not yet granted, and finally publishes an
 * FBLoginResponse. The login scope, invited friend ids and pending-permission flag are kept in
 * fields, so overlapping requests of one kind share that state, and no payload is handled until
 * Subscribe has run.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.SocialManagers;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook;
using Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Serialization;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.SocialManagers.FacebookWrapper
{
    [MessengerConsumer(typeof(IFacebookWrapper), true, false, true, InstantiateOnRegistration = true)]
    public class FacebookDefaultWrapper : IFacebookWrapper
    {
        /// <summary>
        /// Graph path queried both by the login chain and by RequestPermissions; in the login chain
        /// its JSON is parsed as PermissionResponseData.
        /// </summary>
        private const string RequestReadPermissionsRequest = "/me/permissions";
        /// <summary>
        /// Recipient ids copied from the latest invite payload; InviteCallback puts them into the
        /// parsed reply as its Ids.
        /// </summary>
        private List<string> _invitedFriendsIds;

        /// <summary>
        /// True while a RequestPermissions call waits for its reply; a call made in that window
        /// gets an immediate error through its callback and starts no second API call.
        /// </summary>
        private bool _isPermissionRequestPending;
        /// <summary>
        /// Scope from the latest FBLoginPayload; LoginPermissionsCheckCallback compares it with the
        /// granted permissions to build the follow-up login request.
        /// </summary>
        private string[] _loginScope;

        public string AccessToken
        {
            get { return FB.AccessToken; }
        }

        public bool IsLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        /// <summary>
        /// Must run before any payload is handled; each subscription routes one payload type to its
        /// private handler.
        /// </summary>
        public void Subscribe()
        {
            Messenger.Default.Subscribe<FBLoginPayload>(OnLogin);
            Messenger.Default.Subscribe<FBRequestMePayload>(OnRequestMe);
            Messenger.Default.Subscribe<FBRequestPicturePayload>(OnPictureRequest);
            Messenger.Default.Subscribe<FBGetAllFriendsPayload>(OnGetAllFriends);
            Messenger.Default.Subscribe<FBGiftAppRequestPayload>(OnGiftRequest);
            Messenger.Default.Subscribe<FBInviteAppRequestPayload>(OnInviteRequest);
            Messenger.Default.Subscribe<FBPermissionsRequestPayload>(OnPermissionRequest);
            Messenger.Default.Subscribe<FBLogoutPayload>(OnFBLogout);
        }

        #region public methods

        /// <summary>
        /// Passed to FB.Init by DoInit, so a login requested before the SDK was initialized
        /// continues here once initialization completes.
        /// </summary>
        private void OnInitComplete()
        {
            DoLogin();
        }

        /// <summary>
        /// Skips FB.Login when a session already exists and goes straight to the permission check,
        /// so the scope stored by OnLogin is still compared with what is granted. Exceptions are
        /// only logged, and no FBLoginResponse is published for them.
        /// </summary>
        private void DoLogin()
        {
            try
            {
                if (!FB.IsLoggedIn)
                {
                    // Logs in with an empty scope; the stored scope entries are requested later,
                    // after the permission check.
                    FB.Login(string.Empty, LoginCallback);
                }
                else
                {
                    RequestLoginReadPermissions();
                }
            }
            catch (Exception e)
            {
                LogHelper.LogException(LogOperationType.Facebook, "Error during FB login", e,
                    LogTarget.Console | LogTarget.File);
            }
        }

        private void DoInit()
        {
            // The second callback receives whether the game is shown; the third argument is left
            // null.
            FB.Init(OnInitComplete, OnUnityActivityHidden, null);
        }

        /// <summary>
        /// Freezes game time (timeScale 0) while the game is hidden and restores it to 1 when shown
        /// again.
        /// </summary>
        private void OnUnityActivityHidden(bool isGameShown)
        {
            Time.timeScale = isGameShown
                ? 1
                : 0;
        }

        /// <summary>
        /// Entry point of the login chain; the scope must be stored before DoLogin or DoInit
        /// because the later permission check reads it.
        /// </summary>
        private void OnLogin(FBLoginPayload fbLoginPayload)
        {
            _loginScope = fbLoginPayload.Scope;
            if (FB.IsInitialized)
            {
                DoLogin();
            }
            else
            {
                DoInit();
            }
        }

        /// <summary>
        /// Three outcomes: a null or errored result publishes a failure response with a message. A
        /// parsed reply with the logged-in flag, a user id and an access token moves on to the
        /// permission check. Anything else is published as a cancel, with the third argument true.
        /// </summary>
        private void LoginCallback(FBResult result)
        {
            LogHelper.Log(LogOperationType.Facebook, "FB login response received", LogTarget.Console);
            if (result.IsNullOrWithError())
            {
                LogFacebookError(result, "Facebook Login failed!");
                var message = "Facebook Login failed!";
                var fbLoginResponse = new FBLoginResponse(result.Text, message);

                Messenger.Default.Publish(fbLoginResponse);
            }
            else
            {
                var loginResponseData = JsonSerializer.CreateDataObj<FacebookLoginResponseData>(result.Text);

                // All three must hold; for example, IsLoggedIn true with an empty AccessToken is
                // treated as a cancel, not a failure.
                bool isSucess = loginResponseData.IsLoggedIn
                    && !string.IsNullOrEmpty(loginResponseData.UserId)
                    && !string.IsNullOrEmpty(loginResponseData.AccessToken);

                if (isSucess)
                {
                    RequestLoginReadPermissions();
                }
                else
                {
                    var fbLoginResponse = new FBLoginResponse(result.Text, "Login canceled", true);

                    Messenger.Default.Publish(fbLoginResponse);
                }
            }
        }
        /// <summary>
        /// The reply goes to LoginPermissionsCheckCallback, which either publishes an
        /// FBLoginResponse itself or starts one more login whose callback publishes it.
        /// </summary>
        private void RequestLoginReadPermissions()
        {
            CallFacebookApi(RequestReadPermissionsRequest, LoginPermissionsCheckCallback);
        }

        /// <summary>
        /// Path for callers outside the messenger. It sends the same /me/permissions query but
        /// hands the raw text and error to the caller instead of publishing. The pending flag is
        /// cleared only when the reply arrives.
        /// </summary>
        public void RequestPermissions(FacebookDefaultCallback responseDefaultCallback)
        {
            if (_isPermissionRequestPending)
            {
                // The refusal reports an empty result text, with the message as the error.
                responseDefaultCallback(string.Empty, "An attempt was made to request new permissions for a session that has a pending request");
            }
            else
            {
                _isPermissionRequestPending = true;

                CallFacebookApi(RequestReadPermissionsRequest, r =>
                {
                    _isPermissionRequestPending = false;
                    responseDefaultCallback(r.Text, r.Error);
                });
            }
        }

        /// <summary>
        /// Requests the given permissions through a fresh FB.Login and passes the raw text and
        /// error to the caller; nothing is published and the pending flag does not guard this call.
        /// </summary>
        public void DoLoginWithPermissionsRequest(string permissions, FacebookDefaultCallback responseDefaultCallback)
        {
            FB.Login(permissions, r =>
            {
                responseDefaultCallback(r.Text, r.Error);
            });
        }

        /// <summary>
        /// Builds a string of scope entries not yet granted. If it is non-empty, for example when
        /// the scope holds email and user_friends but only email is granted, that string goes to
        /// FB.Login and OnPermissionLoginCallback publishes. Otherwise, or if parsing throws, a
        /// login success without those permissions is published.
        /// </summary>
        private void LoginPermissionsCheckCallback(FBResult result)
        {
            var inCaseOfError = false;
            var requestPermissionsInFacebook = false;
            try
            {
                var readPermissionsResult = JsonSerializer.CreateDataObj<PermissionResponseData>(result.Text);
                var requestPermissionsString = readPermissionsResult.GetNonGrantedPermissionsString(_loginScope);
                
                if (!string.IsNullOrEmpty(requestPermissionsString))
                {
                    // Marks that OnPermissionLoginCallback will publish the response, so the
                    // finally block must not publish a second one.
                    requestPermissionsInFacebook = true;
                    FB.Login(requestPermissionsString, OnPermissionLoginCallback);
                }
            }
            catch
            {
                inCaseOfError = true;
            }
            finally
            {
                // Runs on any exception in the try block, or when no permission was missing.
                if (inCaseOfError || !requestPermissionsInFacebook)
                {
                    ContinueToLobyWithoutReadPermissions();
                }
            }
        }

        /// <summary>
        /// Publishes a successful login response with a fixed status JSON, an empty error and the
        /// third argument false, so listeners proceed even though read permissions may be missing.
        /// </summary>
        private void ContinueToLobyWithoutReadPermissions()
        {
            var errorMessage = string.Empty;
            var json = "{\"status\": \"logged in without read permissions\" }";
            bool isSkipButtonPressed = false;

            var fbLoginResponse = new FBLoginResponse(json, errorMessage, isSkipButtonPressed);
            Messenger.Default.Publish(fbLoginResponse);
        }
        /// <summary>
        /// Publishes the reply to the follow-up permission login as a success, with an empty error
        /// message and the third argument false.
        /// </summary>
        private void OnPermissionLoginCallback(FBResult result)
        {
            var errorMessage = string.Empty;
            bool isSkipButtonPressed = false;

            var fbLoginResponse = new FBLoginResponse(result.Text, errorMessage, isSkipButtonPressed);
            Messenger.Default.Publish(fbLoginResponse);
        }

        /// <summary>
        /// The query is taken from the payload unchanged; RequestMeCallback publishes the reply.
        /// </summary>
        private void OnRequestMe(FBRequestMePayload fbRequestMePayload)
        {
            CallFacebookApi(fbRequestMePayload.Query, RequestMeCallback);
        }

        /// <summary>
        /// Publishes in both cases with the raw result text; the message is empty on success and
        /// holds the failure text otherwise.
        /// </summary>
        private void RequestMeCallback(FBResult result)
        {
            string message = string.Empty;

            if (result.IsNullOrWithError())
            {
                LogFacebookError(result, "Request me failed!");
                message = "Request me failed!";
            }
            var fbRequestMeResponse = new FBRequestMeResponse(result.Text, message);
            Messenger.Default.Publish(fbRequestMeResponse);
        }

        private void OnPictureRequest(FBRequestPicturePayload fbRequestPicturePayload)
        {
            CallFacebookApi(fbRequestPicturePayload.Query, PictureRequestCallback);
        }

        /// <summary>
        /// Same pattern as RequestMeCallback: the raw text is always forwarded, and only the error
        /// message differs.
        /// </summary>
        private void PictureRequestCallback(FBResult result)
        {
            FBRequestPictureResponse fbRequestPictureResponse;

            if (result.IsNullOrWithError())
            {
                LogFacebookError(result, "Picture request failed!");
                fbRequestPictureResponse = new FBRequestPictureResponse(result.Text, "Picture request failed!");
            }
            else
            {
                fbRequestPictureResponse = new FBRequestPictureResponse(result.Text, string.Empty);
            }

            Messenger.Default.Publish(fbRequestPictureResponse);
        }

        private void OnGetAllFriends(FBGetAllFriendsPayload fbGetAllFriendsPayload)
        {
            CallFacebookApi(fbGetAllFriendsPayload.Query, RequestAllFriendsCallback);
        }

        /// <summary>
        /// Besides publishing, a successful reply is written in full to the console log.
        /// </summary>
        private void RequestAllFriendsCallback(FBResult result)
        {
            FBAllFriendsResponse fbAllFriendsResponse;

            if (result.IsNullOrWithError())
            {
                LogFacebookError(result, "Request all friends failed!");
                fbAllFriendsResponse = new FBAllFriendsResponse(result.Text, "Request all friends failed!");
            }
            else
            {
                LogHelper.Log(LogOperationType.Facebook, "request all friends result:\n" + result.Text, LogTarget.Console);

                fbAllFriendsResponse = new FBAllFriendsResponse(result.Text, string.Empty);
            }

            Messenger.Default.Publish(fbAllFriendsResponse);
        }

        /// <summary>
        /// Picks the callback from the payload's gift type so GiftCallback can tag the response
        /// with it. Any value other than SpinGift, including unknown ones, is handled as a coins
        /// gift.
        /// </summary>
        private void OnGiftRequest(FBGiftAppRequestPayload giftAppRequestPayload)
        {
            FacebookDelegate callback;

            switch ((SocialRequestType) giftAppRequestPayload.GiftType)
            {
                case SocialRequestType.SpinGift:
                    callback = SpinsGiftCallback;
                    break;

                case SocialRequestType.CoinsGift:
                default:
                    callback = CoinsGiftCallback;
                    break;
            }

            FacebookAppRequest(
                giftAppRequestPayload.Message,
                giftAppRequestPayload.To,
                giftAppRequestPayload.Filters,
                giftAppRequestPayload.ExcludeIds,
                giftAppRequestPayload.MaxRecipients,
                giftAppRequestPayload.Data,
                giftAppRequestPayload.Title,
                callback);
        }

        /// <summary>
        /// Copies the recipient list before sending so InviteCallback can attach it to the reply; a
        /// null To array makes the List constructor throw.
        /// </summary>
        private void OnInviteRequest(FBInviteAppRequestPayload fbInviteAppRequestPayload)
        {
            _invitedFriendsIds = new List<string>(fbInviteAppRequestPayload.To);

            FacebookAppRequest(fbInviteAppRequestPayload.Message,
                fbInviteAppRequestPayload.To,
                fbInviteAppRequestPayload.Filters,
                fbInviteAppRequestPayload.ExcludeIds,
                fbInviteAppRequestPayload.MaxRecipients,
                fbInviteAppRequestPayload.Data,
                fbInviteAppRequestPayload.Title,
                InviteCallback);
        }

        /// <summary>
        /// On error, publishes null data with the failure text. On success, the SDK reply is
        /// parsed, its Ids are replaced by the stored recipient list, and the result is converted
        /// by TransformToRegularVersion. If parsing or conversion throws, the exception is logged
        /// and an empty AppRequestResponseData is published instead, so one response goes out in
        /// every branch.
        /// </summary>
        private void InviteCallback(FBResult result)
        {
            FBInviteResponse fbInviteResponse;

            if (result.IsNullOrWithError())
            {
                LogFacebookError(result, "invite request failed!");
                fbInviteResponse = new FBInviteResponse(null, result.Text, "invite request failed!");
            }
            else
            {
                try
                {
                    var responseData = JsonSerializer.CreateDataObj<AppRequestResponseDataEx>(result.Text);

                    responseData.Ids = _invitedFriendsIds;

                    var transformedToRegularResultFormat = responseData.TransformToRegularVersion();
                    fbInviteResponse = new FBInviteResponse(transformedToRegularResultFormat, result.Text);
                }
                catch (Exception exception)
                {
                    LogHelper.LogException(LogOperationType.Facebook, "Errored invite friends reposne", exception,
                        LogTarget.Console | LogTarget.File);
                    fbInviteResponse = new FBInviteResponse(new AppRequestResponseData(), result.Text);
                }
            }

            Messenger.Default.Publish(fbInviteResponse);
        }

        /// <summary>
        /// Fixes the gift type as a constant so the shared GiftCallback can tag its response;
        /// SpinsGiftCallback below does the same for spins.
        /// </summary>
        private void CoinsGiftCallback(FBResult result)
        {
            const int giftType = (int) SocialRequestType.CoinsGift;
            GiftCallback(giftType, result);
        }

        private void SpinsGiftCallback(FBResult result)
        {
            const int giftType = (int) SocialRequestType.SpinGift;
            GiftCallback(giftType, result);
        }

        /// <summary>
        /// Mirrors InviteCallback but keeps the ids parsed from the reply and carries giftType
        /// through every branch. For example, a failed spin gift publishes type SpinGift with null
        /// data and the failure text.
        /// </summary>
        private void GiftCallback(int giftType, FBResult result)
        {
            FBGiftResponse fbGiftResponse;

            if (result.IsNullOrWithError())
            {
                LogFacebookError(result, "gift request failed!");
                fbGiftResponse = new FBGiftResponse(giftType, null, result.Text, "gift request failed!");
            }
            else
            {
                try
                {
                    var responseData = JsonSerializer.CreateDataObj<AppRequestResponseDataEx>(result.Text);

                    var transformedToRegularResultFormat = responseData.TransformToRegularVersion();
                    fbGiftResponse = new FBGiftResponse(giftType, transformedToRegularResultFormat, result.Text);
                }
                catch (Exception exception)
                {
                    LogHelper.LogException(LogOperationType.Facebook, "Errored gifts reposne", exception,
                        LogTarget.Console | LogTarget.File);
                    fbGiftResponse = new FBGiftResponse(giftType, new AppRequestResponseData(), result.Text);
                }
            }

            Messenger.Default.Publish(fbGiftResponse);
        }

        private void PermissionCheckCallback(FBResult result)
        {
            FBPermissionCheckResponse fbPermissionCheckResponse;

            if (result.IsNullOrWithError())
            {
                LogFacebookError(result, "Check permissions failed!");
                fbPermissionCheckResponse = new FBPermissionCheckResponse(result.Text, "Check permissions failed!");
            }
            else
            {
                fbPermissionCheckResponse = new FBPermissionCheckResponse(result.Text, string.Empty);
            }

            Messenger.Default.Publish(fbPermissionCheckResponse);
        }

        /// <summary>
        /// Requests the payload's scope through FB.Login; the reply is published as an
        /// FBPermissionRequestResponse.
        /// </summary>
        private void OnPermissionRequest(FBPermissionsRequestPayload fbPermissionsRequestPayload)
        {
            FB.Login(fbPermissionsRequestPayload.Scope, RequestPublishPermissionsCallback);
        }

        private void RequestPublishPermissionsCallback(FBResult result)
        {
            FBPermissionRequestResponse fbPermissionRequestResponse;

            if (result.IsNullOrWithError())
            {
                LogFacebookError(result, "Facebook request permissions failed!");
                fbPermissionRequestResponse = new FBPermissionRequestResponse(result.Text, "Facebook request permissions failed!");
            }
            else
            {
                fbPermissionRequestResponse = new FBPermissionRequestResponse(result.Text, string.Empty);
            }

            Messenger.Default.Publish(fbPermissionRequestResponse);
        }

        /// <summary>
        /// Logs out of the SDK first, then lets a registered session finalizer clear local session
        /// data.
        /// </summary>
        private void OnFBLogout(FBLogoutPayload fbLogoutPayload)
        {
            FB.Logout();
            ClearFacebookSessionData();
        }

        /// <summary>
        /// Does nothing when the container returns null for IFacebookSessionFinalizer.
        /// </summary>
        private void ClearFacebookSessionData()
        {
            var finalizer = IocManager.Default.Resolve<IFacebookSessionFinalizer>();
            if (finalizer == null)
                return;

            finalizer.FinalizeSession();
        }

        #endregion

        #region reusable methods

        /// <summary>
        /// All Graph queries here go through this method as GET requests, and the callback receives
        /// the FBResult.
        /// </summary>
        private void CallFacebookApi(string apiQuery, FacebookDelegate callback)
        {
            FB.API(apiQuery, HttpMethod.GET, callback);
        }

        /// <summary>
        /// Passes every argument straight to FB.AppRequest. The defaults only apply to callers that
        /// omit arguments, and both handlers here pass all of them.
        /// </summary>
        private void FacebookAppRequest(
            string message,
            string[] to = null,
            List<object> filters = null,
            string[] excludeIds = null,
            int? maxRecipients = null,
            string data = "",
            string title = "",
            FacebookDelegate callback = null)
        {
            FB.AppRequest(message, to, filters, excludeIds, maxRecipients, data, title, callback);
        }

        /// <summary>
        /// Accepts a null result, in which case the error part of the log line is empty; for
        /// example, it logs "gift request failed! error = " followed by the result's Error.
        /// </summary>
        private void LogFacebookError(FBResult result, string message)
        {
            var resultError = string.Empty;
            if (result != null)
            {
                resultError = result.Error;
            }

            LogHelper.LogError(LogOperationType.Facebook, message + " error = " +
                                                          resultError, LogTarget.Console | LogTarget.File);
        }

        #endregion
    }
    /// <summary>
    /// Overload for FBResult: a result counts as failed when it is null or Error is non-null, so an
    /// empty Error string is still a failure.
    /// </summary>
    static class FacebookExtensionMethods
    {
        public static bool IsNullOrWithError(this FBResult result)
        {
            return result == null || result.Error != null;
        }
    }
}
