namespace cyreno.SlotsClub.Common.U3D.NetworkClient
{
  /// <summary>
  /// Server communication listing
  /// </summary>
  public class Protocol
  {
    /// <summary>
    /// Spin to show result 
    /// </summary>
    public const string CmdSpin = "spin";

    /// <summary>
    /// Request user balance, current xp and level
    /// </summary>
    public const string CmdLogin = "Login";

    /// <summary>
    /// Request auth by e-mail and password
    /// </summary>
    public const string CmdAuth = "Auth";

    /// <summary>
    /// Request AuthToken by Facebook token and userId
    /// </summary>
    public const string CmdFacebookAuth = "FacebookAuth";

    /// <summary>
    /// Request whether a sync is needed
    /// </summary>
    public const string CmdIsSyncNeeded = "IsSyncNeeded";

    /// <summary>
    /// Request for bonuses for current level (money)
    /// </summary>
    public const string CmdCheckLevelBonus = "CheckLevelBonus";

    /// <summary>
    /// Request to collect bonus pot
    /// </summary>
    public const string CmdCollectBonusPot = "CollectBonusPot";

    /// <summary>
    /// Request for bonus pot status
    /// </summary>
    public const string CmdBonusPotStatus = "GetBonusPotStatus";

    /// <summary>
    /// Request for purchases status
    /// </summary>
    public const string CmdPurchasesStatus = "GetPurchases";

    /// <summary>
    /// Request to collect purchases
    /// </summary>
    public const string CmdCollectPurchases = "CollectPurchase";

    /// <summary>
    /// Request for collect mobile purchases
    /// </summary>
    public const string CmdConsumeMobilePurchase= "ConsumeMobilePurchase";

    /// <summary>
    /// Request for unconsumed purchases
    /// </summary>
    public const string CmdGetUnconsumedPurchases = "GetUnconsumedPurchases";

    /// <summary>
    /// Request for admin deposits
    /// </summary>
    public const string CmdGetAdminDepositsEvent = "GetAdminDeposits";

    /// <summary>
    /// Request to collect admin deposit
    /// </summary>
    public const string CmdCollectAdminDepositRequest = "CollectAdminDeposit";

    /// <summary>
    /// Request for gifts status
    /// </summary>
    public const string CmdFriendsGiftsStatus = "FriendsGiftStatus";

    /// <summary>
    /// Request for collect gifts
    /// </summary>
    public const string CmdCollectGifts = "CollectGifts";

    /// <summary>
    /// Request for sent gifts
    /// </summary>
    public const string CmdSentGifts = "SentGifts";

    /// <summary>
    /// Request for friends invited by tokens
    /// </summary>
    public const string CmdInvitedFriendsByTokens = "InvitedFriendsByTokens";

    /// <summary>
    /// Get Random list of invitable friends
    /// </summary>
    public const string CmdGetInviteableFriends = "GetInvitableFriends";

    /// <summary>
    /// Get Already invited friends
    /// </summary>
    public const string CmdGetInvitedFriends = "GetInvitedFriends";

    /// <summary>
    ///  Request to update list of invited friend ids
    /// </summary>
    public const string CmdInviteFriends = "InviteFriends";

    /// <summary>
    /// Request replenish coins status
    /// </summary>
    public const string CmdReplenishCoinsStatus = "GetReplenishCoinsStatus";

    /// <summary>
    /// Request replenish coins
    /// </summary>
    public const string CmdReplenishCoins = "ReplenishCoins";

    /// <summary>
    /// Hot symbols request
    /// </summary>
    public const string CmdHotSymbol = "fireSym";

    /// <summary>
    /// Hot symbols collect bonus request
    /// </summary>
    public const string CmdCollectHotSymbolsBonus = "CollectFireBonus";

    /// <summary>
    /// Get purchase bonus
    /// </summary>
    public const string CmdGetPurchaseBonus = "GetPurchaseBonus";

    /// <summary>
    /// Collect purchase bonus
    /// </summary>
    public const string CmdCollectPurchaseBonus = "CollectPurchaseBonus";

    /// <summary>
    /// Give purchase bonus
    /// </summary>
    public const string CmdGivePurchaseBonus = "GivePurchaseBonus";

    /// <summary>
    /// Get user Piggy Bank (if available)
    /// </summary>
    public const string CmdGetPiggyBank = "GetPiggyBank";

    /// <summary>
    /// Get users rank status 
    /// </summary>
    public const string CmdGetRankStatus = "GetRankStatus";

    /// <summary>
    /// Get rank ladder of users or their friends
    /// </summary>
    public const string CmdGetRankLadder = "GetRankLadder";

    /// <summary>
    /// Get rank rewards
    /// </summary>
    public const string CmdGetRankRewards = "GetRankRewards";

    /// <summary>
    /// Get hourly bonus
    /// </summary>
    public const string CmdGetHourlyBonus = "GetHourlyBonus";

    /// <summary>
    /// Collect hourly bonus
    /// </summary>
    public const string CmdCollectHourlyBonus = "CollectHourlyBonus";

    #region Logger

    /// <summary>
    /// Get errors from Client side
    /// </summary>
    public const string CmdCriticalClientError = "CriticalClientError";

    /// <summary>
    /// Get mixpanel events from client
    /// </summary>
    public const string CmdTomcatMixpanelEvent = "MixpanelEvent";
    #endregion

    /// <summary>
    /// Log billing failure
    /// </summary>
    public const string CmdLogBillingFailure = "LogBillingFailure";

    /// <summary>
    /// Set Gift Spin
    /// </summary>
    public const string CmdSetGiftSpin = "SetGiftSpin";
    
    /// <summary>
    /// Get promo data
    /// </summary>
    public const string CmdGetPromo = "GetPromo";

    /// <summary>
    /// Get messages data
    /// </summary>
    public const string CmdAdminMessages = "GetAdminMessages";

    /// <summary>
    /// Get user info update
    /// </summary>
    public const string CmdUserInfo = "GetUserInfo";
    
    /// <summary>
    /// Get user machines data
    /// </summary>
    public const string CmdMachinesInfo = "GetMachines";

    /// <summary>
    /// Get user currencies data
    /// </summary>
    public const string CmdUserCurrency = "GetUserCurrency";

    /// <summary>
    /// Get user level info data when it is needed
    /// </summary>
    public const string CmdLevelInfo = "GetLevelInfo";
    
    /// <summary>
    /// Get user init params data
    /// </summary>
    public const string CmdInitParams = "GetInitParams";
    
    /// <summary>
    /// Get user initial friends data
    /// </summary>
    public const string CmdFriends = "GetFriends";

    /// <summary>
    /// Get ab tests init data
    /// </summary>
    public const string CmdAbTests = "GetAbTests";

    /// <summary>
    /// Redirect to slots-game-tomcat
    /// </summary>
    public const string CmdRedirect = "Redirect";

    /// <summary>
    /// Sync guest login after promoting to facebook user
    /// </summary>
    public const string CmdSyncGuest = "SyncGuest";

    /// <summary>
    /// Client session
    /// </summary>
    public const string CmdClientSession = "ClientSession";

    /// <summary>
    /// Client jackpot
    /// </summary>
    public const string CmdJackpot = "GetJackpots";

    /// <summary>
    /// Reset user data
    /// </summary>
    public const string CmdResetUser = "ResetUser";

    /// <summary>
    /// Set user xp level
    /// </summary>
    public const string CmdSetXpLevel = "SetUserXpLevel";

    /// <summary>
    /// Get status of keys
    /// </summary>
    public const string CmdKeyStatus = "GetKeyStatus";

    /// <summary>
    /// Receive key
    /// </summary>
    public const string CmdGotKey = "GotKey";

    /// <summary>
    /// Send push notification channel
    /// </summary>
    public const string CmdNotificationChannel = "NotificationChannel";

    /// <summary>
    /// Get new machine dialog status
    /// </summary>
    public const string CmdCheckNewMachineAdded = "GetNewMachineDialogStatus";

    /// <summary>
    /// Mark new machine dialog as seen
    /// </summary>
    public const string CmdNewMachineDialogSeen = "NewMachineDialogSeen";

    /// <summary>
    /// Verify google play receipt
    /// </summary>
    public const string CmdReceiptVerification = "ReceiptVerification";
    #region Fetch bundle

    /// <summary>
    /// Purchase history request
    /// </summary>
    public const string CmdPurchaseHistoryRequest = "CMD_PURCHASE_HISTORY";

    /// <summary>
    /// Purchase packages request
    /// </summary>
    public const string CmdPurchasePackagesRequest = "CMD_PURCHASE_PACKAGES";

    /// <summary>
    /// Fetch request
    /// </summary>
    public const string CmdFetchRequest = "CMD_FETCH_REQUEST";

    /// <summary>
    /// Fetch bundle info
    /// </summary>
    public const string CmdBundleJson = "CMD_REQUEST_BUNDLE_JSON";

    /// <summary>
    /// Delete requests
    /// </summary>
    public const string CmdDeleteRequests = "deleteFBrequest";

    /// <summary>
    /// Share action
    /// </summary>
    public const string CmdShareAction = "CMD_SHARE_ACTION";

    #endregion
    /// <summary>
    /// Client sends its ip and we respond with appropriate config we request for such ip
    /// </summary>
    public const string CmdRemoteConfigRequest = "CMD_REMOTE_CONFIG";

    #region Custom user logger
    /// <summary>
    /// Error logging request
    /// </summary>
    public const string CmdUserLogRequest = "CMD_USER_LOG";

    /// <summary>
    /// The string value, not the constant name, is the command identifier. Like the other entries
    /// in this region, it uses the upper-case CMD_ form.
    /// </summary>
    public const string CmdUserExceptionLogRequest = "CMD_USER_EXCEPTION_LOG";

    /// <summary>
    /// Keep the value exactly as written when renaming the constant.
    /// </summary>
    public const string CmdSystemInfoRequest = "CMD_SYSTEM_INFO";

    /// <summary>
    /// This is a separate command from CmdTomcatMixpanelEvent ("MixpanelEvent").
    /// </summary>
    public const string CmdGlobalMixpanel = "CMD_MIXPANEL";
    #endregion
  }
}
