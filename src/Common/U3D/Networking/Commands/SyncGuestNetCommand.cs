/*
 * Links a device's guest account to a Facebook identity through two server commands. IsSyncNeeded
 * sends the device id, a token derived from it, and the guest and Facebook ids. Its reply goes to
 * HandleIsSyncNeededResponse, which always publishes a SyncNeededObj. DoGuestSync sends the guest
 * uid and signature with the Facebook id and access token. HandleSyncGuestResponse then either
 * publishes a social logout, the loader and an error dialog, or stores the returned host, uid and
 * signature and calls Login again. SyncGuestObj and SyncNeededObj are the JSON contracts for the
 * two replies.
 */
using System;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.DataSettings;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Interfaces;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    /// <summary>
    /// Net command for sync guest.
    /// </summary>
    public class SyncGuestNetCommand : SlotsClubNetCommandBase
    {
        /// <summary>
        /// Perform the sync of the guest user. 
        /// The guest user should have E-mail.
        /// </summary>
        /// <param name="guestUserId">The guest user id.</param>
        /// <param name="guestSignature">The guest user signature if any.</param>
        /// <param name="facebookId">The user facebook id.</param>
        /// <param name="facebookAt">The user facebook access token.</param>
		public static void DoGuestSync(string guestUserId, string guestSignature, string facebookId, string facebookAt)
        {
            LogHelper.Log(LogOperationType.Trace, "SyncGuestNetCommand::DoGuestSync", LogTarget.Console);

            var req = CreateServerRequest("SyncGuest");

            // The request identifies itself with the guest uid and signature taken from the
            // arguments.
            req.Uid = guestUserId;
            req.Sid = guestSignature;

            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();

            string fbNetwork = configurationManager.ConfigurationData.AppConfigParameters.AuthLoginFacebookNetwork;
            // The raw Facebook id is combined with the configured Facebook network, so the id sent
            // has the network-qualified form that CreateSlotsClubUid produces.
            string fbId = UserIdentificationHelper.CreateSlotsClubUid(fbNetwork, facebookId);

            req.AddSafeParamToVars("fbid", fbId);
            // The access token is passed through unchanged as acc.
            req.AddSafeParamToVars("acc", facebookAt);
            SendRequest(req);
        }

        /// <summary>
        /// Send request to know if a sync is needed for an already logged in user.
        /// </summary>
        /// <param name="fbId">Facebook id of the current logged in user</param>
		public static void IsSyncNeeded(string fbId)
        {
            LogHelper.Log(LogOperationType.Trace, "SyncGuestNetCommand::IsSyncNeeded", LogTarget.Console);

            var req = CreateServerRequest("IsSyncNeeded");

            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            var configData = configurationManager.ConfigurationData;

            string platformNetwork;
            // The WP8 case and the default case both read AuthLoginWp8GuestNetwork, so every
            // platform uses that network here.
            switch (configurationManager.RuntimePlatform)
            {
                case RuntimePlatform.WP8Player:
                    platformNetwork = configData.AppConfigParameters.AuthLoginWp8GuestNetwork;
                    break;
                default:
                    platformNetwork = configData.AppConfigParameters.AuthLoginWp8GuestNetwork;
                    break;
            }

            var deviceUniqueIdentifier = configurationManager.SysInfo.DeviceUniqueIdentifier;
            // The token and, below, the guest id are both derived from the device identifier that
            // is also sent as did.
            var token = HashCreationHelper.CreatePhpToken(deviceUniqueIdentifier.ToCharArray());
            var facebookNetwork = configData.AppConfigParameters.AuthLoginFacebookNetwork;

            var guestId = UserIdentificationHelper.GenerateGuestUserId(deviceUniqueIdentifier);
            var gid = UserIdentificationHelper.CreateSlotsClubUid(platformNetwork, guestId);
            var fid = UserIdentificationHelper.CreateSlotsClubUid(facebookNetwork, fbId);

            req.AddSafeParamToVars("did", deviceUniqueIdentifier);
            req.AddSafeParamToVars("token", token);
            req.AddSafeParamToVars("gid", gid);
            req.AddSafeParamToVars("fid", fid);
            // Unlike DoGuestSync, this request names its reply handler explicitly.
            SendRequest(req, HandleIsSyncNeededResponse);
        }

        /// <summary>
        /// Handle the response of the sync command.
        /// </summary>
        /// <param name="command">The command name.</param>
        /// <param name="response">The response of the server.</param>
        /// <param name="error">Indicate if was an error.</param>
        public static void HandleSyncGuestResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "SyncGuestNetCommand::HandleSyncGuestResponse", LogTarget.Console);
            LogHelper.Log(LogOperationType.Trace, "SyncGuestNetCommand, error: " + error, LogTarget.Console);
            SyncGuestObj syncGuestObj;
            // On failure, the social logout, the full loader and a high-priority error dialog are
            // published in that order.
            if (!IsResponseValid(command, response, error, out syncGuestObj))
            {
                // Something went wrong with Sync.
                // We need to logout from facebook and restart the loading process. (1st call will be Login.
                Singleton<IMessenger, Messenger>.Default.Publish(new LogoutSocialPayload());
                Singleton<IMessenger, Messenger>.Default.Publish(new ShowLoaderPayload(LoaderType.All));

                Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High,
                    "Oops", "Something went wrong", "(1008)", "Don’t worry, please try back later.", "OK"));
            }
            else
            {
                syncGuestObj = JsonSerializer.CreateDataObj<SyncGuestObj>(response);
                LogHelper.Log(LogOperationType.Trace, syncGuestObj.ToString(), LogTarget.Console);

			    var usrData = IocManager.Default.Resolve<IUserData>();
                LogHelper.Log(LogOperationType.Trace, "SyncGuestNetCommand::HandleSyncGuestResponse->user data hash code:" + usrData.GetHashCode(), LogTarget.Console);
                // The host goes through GameServerUrl, as in the Auth reply, which adds "http://"
                // when it is missing.
                var globalNetworkData = IocManager.Default.Resolve<IGlobalNetworkData>();
                // Setting the shared GameServerUrl first and reading it back on the next lines
                // passes the normalized host, not the raw one, to the servlet address provider.
                globalNetworkData.GameServerUrl = syncGuestObj.Host;
                var networkClientCore = IocManager.Default.Resolve<INetworkClientCore>();
                networkClientCore.ServletAddressProvider.SetGameServerAddress(globalNetworkData.GameServerUrl);
                // Uid and signature are replaced before Login is called, so they are in place when
                // LoginNetCommand.Login runs.
                usrData.UserId = syncGuestObj.Uid;
                usrData.SignatureId = syncGuestObj.Sid;

                // Request Login again, as guest
                var facebookAccountManager = IocManager.Default.Resolve<IFacebookAccountManager>();
                // Login uses the Facebook access token the account manager currently holds, not
                // the one passed to DoGuestSync.
                LoginNetCommand.Login(facebookAccountManager.GetAccessToken());
            }
        }

        /// <summary>
        /// Handle the response of the IsSyncNeeded command.
        /// </summary>
        /// <param name="command">The command name.</param>
        /// <param name="response">The response of the server.</param>
        /// <param name="error">Indicate if was an error.</param>
        public static void HandleIsSyncNeededResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "SyncGuestNetCommand::HandleIsSyncNeededResponse", LogTarget.Console);

            SyncNeededObj syncNeededObj;
            try
            {
                // An empty response or any error text yields an object with only Error set. For
                // example, an empty response with a null error gives Error null and IsSyncNeeded
                // false.
                if (response.IsNullOrEmpty() || !error.IsNullOrEmpty())
                {
                    syncNeededObj = new SyncNeededObj
                    {
                        Error = error
                    };
                }
                else
                {
                    syncNeededObj = JsonSerializer.CreateDataObj<SyncNeededObj>(response);
                }
            }
            catch (Exception e)
            {
                // Parse exceptions are logged and turned into an Error object, so every path
                // reaches the single Publish below.
                var msg = string.Format("SyncGuestNetCommand::HandleIsSyncNeededResponse response error! {0}", e);
                LogHelper.LogException(LogOperationType.ServerRespose, msg, e, LogTarget.Console | LogTarget.File);

                syncNeededObj = new SyncNeededObj
                {
                    Error = msg
                };
            }

            Singleton<IMessenger, Messenger>.Default.Publish(syncNeededObj);
        }

        /// <summary>
        /// Setup the Login Metrics query parameters.
        /// </summary>
        /// <returns>The parameter encoded as a string.</returns>
        private static string SetupLoginMetricsParams()
        {
            var configManager = IocManager.Default.Resolve<IConfigurationManager>();
            var soundSettings = IocManager.Default.Resolve<ILocalSoundSettings>();

            // Keys are readable labels, some with spaces. Values mix strings, booleans and numbers
            // taken from Unity's Application, SystemInfo and Screen, the local sound settings and
            // the client version.
            var loginMetrics = new JsonData();

            loginMetrics["Language"] = Application.systemLanguage.ToString();
            // Locale holds the two-letter language of the current thread's culture, while Language
            // above holds Unity's system language name.
            loginMetrics["Locale"] = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            loginMetrics["Music"] = soundSettings.IsMusicOn;
            loginMetrics["Sound Effects"] = soundSettings.IsSoundOn;
            loginMetrics["Os Version"] = SystemInfo.operatingSystem;
            loginMetrics["Screen DPI"] = Screen.dpi;
            loginMetrics["Screen Height"] = Screen.height;
            loginMetrics["Screen Width"] = Screen.width;
            loginMetrics["Model"] = SystemInfo.deviceType.ToString();
            loginMetrics["Manufacturer"] = SystemInfo.deviceModel.ToString();
            loginMetrics["App Version"] = configManager.ConfigurationData.AppConfigParameters.ClientVersion;
            return loginMetrics.ToJson();
        }
    }

    /// <summary>
    /// Data response obj for the sync command.
    /// </summary>
    [JsonDataContract]
    public class SyncGuestObj : BaseDataObj
    {
        [JsonDataMember(Name = "uid")]
        public string Uid { get; set; }

        [JsonDataMember(Name = "sid")]
        public string Sid { get; set; }

        /// <summary>
        /// HandleSyncGuestResponse stores this in GlobalNetworkData.GameServerUrl.
        /// </summary>
        [JsonDataMember(Name = "host")]
        public string Host { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("[SyncGuestObj]");
            sb.AppendLine("Uid: " + Uid);
            // A non-empty signature is masked as ***, so only a null or empty one is printed as
            // is.
            sb.AppendLine("Sid: " + (string.IsNullOrEmpty(Sid) ? Sid : "***"));
            sb.AppendLine("Host: " + Host);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Data response obj for the isSyncNeeded command.
    /// </summary>
    [JsonDataContract]
    public class SyncNeededObj : BaseDataObj
    {
        /// <summary>
        /// False in the objects that HandleIsSyncNeededResponse builds from errors.
        /// </summary>
        [JsonDataMember(Name = "isSyncNeeded")]
        public bool IsSyncNeeded { get; set; }
    }
}
