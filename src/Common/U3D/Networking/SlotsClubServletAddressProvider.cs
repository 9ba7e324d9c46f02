/*
 * Resolves the full request URL for a command name. Commands in the servlet table go to the game
 * server address set through SetGameServerAddress plus a fixed servlet path. Other commands get
 * their URL from remote configuration through a key table, and the remote config command reads its
 * URL from the app configuration. SetGameServerAddress must run before servlet-mapped commands are
 * resolved, or the result is only the path.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Configuration;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Interfaces;

namespace cyreno.SlotsClub.Common.U3D.Networking
{
    public class SlotsClubServletAddressProvider : IServletAddressProvider
    {
        public string GameServerAddress { get; private set; }
        public const string UrlPrefix = "http://";

        public const string SpinServlet = "/slot/Spin";
        public const string LobbyServlet = "/slot/Lobby";
        public const string ReloadServlet = "/slot/Reload";
        public const string SurveyServlet = "/slot/Survey";
        public const string GiftsServlet = "/slot/Gifts";
        public const string SocialServlet = "/slot/Social";
        public const string SalesServlet = "/slot/Sales";
        public const string RanksServlet = "/slot/Ranks";
        public const string EventsServlet = "/events/EventLog";
        public const string ClientErrorServlet = "/events/ClientError";

        /// <summary>
        /// Lookups check this table before the configuration key table, so a command added here
        /// takes its URL from the game server even if it also has a configuration key.
        /// </summary>
        private static IDictionary<string, string> _commandToServlet = new Dictionary<string, string>{
            {"spin", SpinServlet},
            {"GetPiggyBank", LobbyServlet},
            {"GetBonusPotStatus", LobbyServlet},
            {"CollectBonusPot", LobbyServlet},
            {"CollectFireBonus", LobbyServlet},
            {"GetPurchases", LobbyServlet},
            {"CollectPurchase", LobbyServlet},
            {"ConsumeMobilePurchase", LobbyServlet},
            {"GetUnconsumedPurchases", LobbyServlet},
            {"GetJackpots", LobbyServlet},
            {"LogBillingFailure", LobbyServlet},
            {"Login", LobbyServlet},
            {"SyncGuest", LobbyServlet},
            {"Redirect", LobbyServlet},
            {"CollectHourlyBonus", LobbyServlet},
            {"GetHourlyBonus", LobbyServlet},
            {"CollectAdminDeposit", LobbyServlet},
            {"InviteFriends", SocialServlet},
            {"GetInvitedFriends", SocialServlet},
            {"GetInvitableFriends", SocialServlet},
            {"InvitedFriendsByTokens", SocialServlet},
            {"FriendsGiftStatus", GiftsServlet},
            {"CollectGifts", GiftsServlet},
            {"ReplenishCoins", GiftsServlet},
            {"GetReplenishCoinsStatus", GiftsServlet},
            {"GetPromo", GiftsServlet},
            {"CriticalClientError", ClientErrorServlet},
            {"MixpanelEvent", EventsServlet},
            {"SetGiftSpin", ReloadServlet},
            {"ResetUser", ReloadServlet},
            {"SetUserXpLevel", ReloadServlet},
            {"CollectPurchaseBonus", SalesServlet},
            {"GivePurchaseBonus", SalesServlet},
            {"SentGifts", RanksServlet},
            {"GetRankStatus", RanksServlet},
            {"GetRankLadder", RanksServlet},
            {"GetRankRewards", RanksServlet},
            {"GetNewMachineDialogStatus", SurveyServlet},
            {"NewMachineDialogSeen", SurveyServlet}
        };

        /// <summary>
        /// Maps command names to URL names in the remote configuration data; several trace commands
        /// share the UserTrace URL. The values must match names that UrlsByName can resolve.
        /// </summary>
        private static readonly IDictionary<string, string> _commandToConfigurationKey = new Dictionary<string, string>
        {
            {"CMD_PURCHASE_PACKAGES", "LoyaltyPurchasePackages"},
            {"ReceiptVerification", "PurchaseVerificationLoyalty"},
            {"CMD_USER_LOG", "UserTrace"},
            {"CMD_USER_EXCEPTION_LOG", "UserTrace"},
            {"CMD_SYSTEM_INFO", "UserTrace"},
            {"CMD_PURCHASE_HISTORY", "PurchaseStoreHistory"},
            {"Auth", "AuthServer"},
            {"FacebookAuth", "FacebookAuthServer"},
            {"IsSyncNeeded", "IsSyncNeeded"},
            {"CMD_FETCH_REQUEST", "FetchRequests"},
            {"deleteFBrequest", "Requests"},
            {"CMD_REQUEST_BUNDLE_JSON", "Bundles"},
            {"CMD_SHARE_ACTION", "ShareAction"},
            {"NotificationChannel", "NotificationChanel"}
        };

        /// <summary>
        /// Stores the base address as given, without adding UrlPrefix or a trailing slash; the
        /// servlet paths already begin with a slash.
        /// </summary>
        public void SetGameServerAddress(string address)
        {
            GameServerAddress = address;
        }

        public string GetServletByCommand(string command)
        {
            // Checked first because the remote configuration URL comes from the app configuration,
            // not from the remote data that the other branches read.
            if (command == "CMD_REMOTE_CONFIG")
            {
                var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
                var url = configurationManager.ConfigurationData.AppConfigParameters.RemoteConfigUrl;
                return url;
            }

            string fullUrl;
            if (_commandToServlet.ContainsKey(command))
            {
                var servlet = _commandToServlet[command];
                // Plain concatenation: with GameServerAddress A, spin resolves to A + /slot/Spin,
                // and a null address yields just /slot/Spin.
                fullUrl = GameServerAddress + servlet;
            }
            else
            {
                var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
                var urlData = configurationManager.ConfigurationData.RemoteAppDataConfig.Urls;

                // The indexer throws KeyNotFoundException for a command found in neither table.
                // Every command sent over the network therefore needs an entry in one of them, or
                // must be CMD_REMOTE_CONFIG.
                var url = _commandToConfigurationKey[command];
                fullUrl = urlData.UrlsByName(url);
            }
            return fullUrl;
        }
    }
}
