/*
 * Authenticates with the game server, either as a guest or through Facebook, and then chooses the
 * next step. AuthGuest makes its id and token from the device identifier, while AuthFacebook sends
 * the Facebook uid and access token it is given. Both add the client version and a network name
 * from configuration and use HandleServerAuthResponse as the callback. That handler reports to
 * Mixpanel first, stores the game server URL and gives it to the servlet address provider. It then
 * either runs the guest sync or fills IUserData and calls LoginNetCommand.Login. Every failure
 * ends up in LoginNetCommand.HandleLoginError.
 */
using BRIRENEX.Common.Network.Interfaces;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.Mixpanel.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.Notifications;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using System;
using BRIRENEX.Common.Extensions;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class AuthNetCommand : SlotsClubNetCommandBase
    {
        public static void AuthGuest()
        {
            LogHelper.Log(LogOperationType.ServerRespose, "AuthNetCommand::AuthGuest");

            const string command = "Auth";

            var serverRequest = CreateServerRequest(command);

            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();

            // The id is made from the device's unique identifier, and the token is then made from
            // that id. Both are sent as "id" and "token".
            var userId = UserIdentificationHelper.GenerateGuestUserId(configurationManager.SysInfo.DeviceUniqueIdentifier);
            var token = UserIdentificationHelper.GenerateGuestToken(userId);
            var appConfigData = configurationManager.ConfigurationData;
            var clientVersion = appConfigData.AppConfigParameters.AuthLoginCurrentClientVersion;
            // The guest network name comes from AuthLoginWp8GuestNetwork, while the Facebook path
            // uses AuthLoginFacebookNetwork.
            var netWork = appConfigData.AppConfigParameters.AuthLoginWp8GuestNetwork;

            serverRequest.AddSafeParamToVars("id", userId);
            serverRequest.AddSafeParamToVars("n", netWork);
            serverRequest.AddSafeParamToVars("v", clientVersion);
            serverRequest.AddSafeParamToVars("token", token);

            NetCommandBase.SendRequest(serverRequest, HandleServerAuthResponse);
        }

        public static void AuthFacebook(string uid, string accessToken)
        {
            LogHelper.Log(LogOperationType.ServerRespose, "AuthNetCommand::AuthFacebook");

            const string command = "FacebookAuth";

            var serverRequest = CreateServerRequest(command);
            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            var clientVersion = configurationManager.ConfigurationData.AppConfigParameters.AuthLoginCurrentClientVersion;

            // The caller's Facebook uid and access token are sent as they are, in the same "id"
            // and "token" fields the guest path uses.
            serverRequest.AddSafeParamToVars("id", uid);
            serverRequest.AddSafeParamToVars("token", accessToken);
            serverRequest.AddSafeParamToVars("n", configurationManager.ConfigurationData.AppConfigParameters.AuthLoginFacebookNetwork);
            serverRequest.AddSafeParamToVars("v", clientVersion);

            NetCommandBase.SendRequest(serverRequest, HandleServerAuthResponse);
        }

        public static void HandleServerAuthResponse(string responseCmd, string response, string error)
        {
            LogHelper.Log(LogOperationType.ServerRespose, "AuthNetCommand::HandleServerAuthResponse");

            string errorMessage;
            // An invalid reply goes to HandleAuthError, so it reaches the login error handling
            // without any parsing.
            if (!NetCommandBase.IsResponseValidStr(response, error, out errorMessage))
            {
                HandleAuthError(errorMessage);
                return;
            }

            try
            {
                // Success is logged before the reply is parsed, so a parse failure after this
                // point still reaches the catch.
                LogHelper.Log(LogOperationType.ServerRespose, string.Format("Authentication successful"), LogTarget.Console | LogTarget.File);

                // A null result makes HandleMixpanel throw, and the catch then routes that to
                // HandleAuthError.
                var authResponseObj = JsonSerializer.CreateDataObj<AuthResponseObj>(response);
                LogHelper.Log(LogOperationType.ServerRespose, string.Format("AuthNetCommand::HandleServerAuthResponse\nAuthData: {0}", authResponseObj));

                // Mixpanel handle must be executed before anything else
                HandleMixpanel(authResponseObj);

                var accountManager = IocManager.Default.Resolve<IAccountManager>();
                var globalNetworkData = IocManager.Default.Resolve<IGlobalNetworkData>();
                // The server URL is stored and handed to the address provider before either branch
                // below makes its next call.
                globalNetworkData.GameServerUrl = authResponseObj.RequestServer;
                var networkClientCore = IocManager.Default.Resolve<INetworkClientCore>();
                networkClientCore.ServletAddressProvider.SetGameServerAddress(globalNetworkData.GameServerUrl);

                // The flag is cleared before DoGuestSync, so a later auth reply takes the login
                // branch instead.
                if (accountManager.IsGuestSyncInProgress)
                {
                    accountManager.IsGuestSyncInProgress = false;
                    var fbManager = IocManager.Default.Resolve<IFacebookAccountManager>();
                    // The sync combines the new cid and signature with the Facebook user id and
                    // token held by IFacebookAccountManager.
                    SyncGuestNetCommand.DoGuestSync(authResponseObj.Cid, authResponseObj.Scsig, fbManager.MeRequestData.Id, fbManager.GetAccessToken());
                }
                else
                {
                    // Note: this is quite naive implementation, but for now this is how we're gonna work
                    // in the future we might change the initialization flow
                    var userData = IocManager.Default.Resolve<IUserData>();
                    // These three values must be in IUserData before Login runs below.
                    userData.UserId = authResponseObj.Cid;
                    userData.SignatureId = authResponseObj.Scsig;
                    userData.IsNewPlayer = authResponseObj.IsNewPlayer;
                    // Login uses the access token from the account manager's social manager, not
                    // from this reply.
                    LoginNetCommand.Login(accountManager.SocialManager.GetAccessToken());
                }
            }
            catch (System.Exception e)
            {
                // The trace includes the exception text and is what HandleAuthError receives.
                var errorTrace = string.Format("Error at handling auth response!\n{0}", e);
                LogHelper.LogException(LogOperationType.ServerRespose, errorMessage, e, LogTarget.Console | LogTarget.File);
                HandleAuthError(errorTrace);
            }
        }

        private static void HandleAuthError(string error)
        {
            LogHelper.LogError(LogOperationType.ServerRespose, "AuthNetCommand::HandleServerAuthResponse " + error, LogTarget.Console | LogTarget.File);
            // Every auth failure, whether from a bad reply or an exception, is passed on to the
            // login error handling.
            LoginNetCommand.HandleLoginError();
        }

        private static void HandleMixpanel(AuthResponseObj authResponseObj)
        {
            var mixpanel = IocManager.Default.Resolve<IMixpanelManager>();
            var notificationManager = IocManager.Default.Resolve<INotificationManager>();
            // With no notification manager registered, an empty token is sent.
            var notificationToken = notificationManager != null ? notificationManager.NotificationToken : string.Empty;
            // A null or empty encrypted cid becomes string.Empty, so OnLogin is never given null
            // here.
            var encCId = !authResponseObj.EncryptedCid.IsNullOrEmpty() ? authResponseObj.EncryptedCid : string.Empty;
            mixpanel.OnLogin(authResponseObj.IsNewPlayer, encCId, notificationToken);
        }
    }
}
