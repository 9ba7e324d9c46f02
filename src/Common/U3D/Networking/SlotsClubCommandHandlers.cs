/*
 * Builds the static table that routes each server command name to the static method that processes
 * its response. SlotsClubCommandHandlingMapper receives this table and looks up handlers by the
 * command string, passing the command, the raw response text and an error string. Several classes
 * register more than one command; for example, UserDataNetCommand handles user, level, machine,
 * currency and friends data.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.Networking
{
    /// <summary>
    /// Keys must match the command names used when requests are created, including case. The table
    /// has "spin" in lower case while most others are capitalized, and the dictionary uses the
    /// default string comparer, which is ordinal and case-sensitive.
    /// </summary>
    public static class SlotsClubCommandHandlers
    {
        /// <summary>
        /// The collection initializer calls Add for each pair, so a repeated key throws when the
        /// class is first initialized and the whole table becomes unusable. To route a new command,
        /// add one line here and, unless its URL comes from configuration, map the same name in
        /// SlotsClubServletAddressProvider. Shared handler methods receive the command name as
        /// their first argument, so a handler can see which command it is answering. The dictionary
        /// can be changed through the IDictionary interface, and any change is seen by every mapper
        /// built from it.
        /// </summary>
        public static readonly IDictionary<string, Action<string, string, string>> HandlersList = new Dictionary<string, Action<string, string, string>>
            {
                {"spin", SpinNetCommand.HandleSpinResponse },
                {"GetPiggyBank", GetPiggyBankNetCommand.HandleGetPiggyBankResponse},
                {"GetUserInfo", UserDataNetCommand.HandleUserInfoResponse},
                {"GetLevelInfo", UserDataNetCommand.HandleLevelInfoRespponse},
                {"GetMachines", UserDataNetCommand.HandleMachineInfoResponse},
                {"GetUserCurrency", UserDataNetCommand.HandleUserCurrencyInfoResponse},
                {"GetFriends", UserDataNetCommand.HandleUserFriendsInfoResponse},
                {"GetInitParams", InitParamsNetCommand.HandleInitParamsResponse},
                {"GetJackpots", JackpotNetCommand.HandleJackpotUpdatedResponse},
                {"Redirect", RedirectNetCommand.HandleRedirectResponse},
                {"GetAdminMessages", AdminMessagesNetCommand.HandleAdminMessagesResponse},
                {"SyncGuest", SyncGuestNetCommand.HandleSyncGuestResponse},
                {"ClientSession", ClientSessionNetCommand.HandleClientSessionResponse},
                {"GetAbTests", AbTestNetCommand.HandleAbTestResponse},
                {"CheckLevelBonus", LevelUpNetCommand.HandleLevelUpResponse},
                {"fireSym", HotSymbolsNetCommand.HandleHotSymbolsResponse},
                {"CollectFireBonus", HotSymbolsNetCommand.HandleCollectHotSymbolsResponse},
                {"GetBonusPotStatus", BonusPotNetCommand.HandleBonusPotStatusResponse},
                {"CollectBonusPot", BonusPotNetCommand.HandleCollectBonusPotStatusResponse},
                {"CollectPurchaseBonus", PurchaseBonusNetCommand.HandleCollectPurchaseBonusResponse},
                {"GetPurchaseBonus", PurchaseBonusNetCommand.HandleGetPurchasesBonusResponse},
                {"GetPromo", PromoNetCommand.HandleGetPromoEventResponse},
                {"GetAdminDeposits", AdminDepositeNetCommand.HandleGetAdminDepositeResponse},
                {"CollectAdminDeposit", AdminDepositeNetCommand.HandleCollectDepositResponse},
                {"InvitedFriendsByTokens", InviteFriendsNetCommand.HandleInviteFriendsResponse},
                {"CollectGifts", GiftsNetCommand.HandleCollectGiftsResponse}, 
                {"GetInvitableFriends", InvitableFriendsNetCommand.HandleGetInvitableFriendsResponse }, 
                {"FriendsGiftStatus", FriendsGiftsStatusNetCommand.HandleFriendsGiftsStatusResponse}, 
                {"ReplenishCoins", ReplenishCoinsNetCommand.HandleReplenishCoinsRespponse},
                {"GetReplenishCoinsStatus", ReplenishCoinsNetCommand.HandleReplenishCoinsStatusResponse},
                {"SetGiftSpin", GiftSpinNetCommand.HandleSetGiftSpinResponse},
                {"GetRankStatus", RankNetCommand.HandleRankStatusResponse},
                {"GetRankLadder", RankNetCommand.HandleRankLadderResponse},
                {"GetRankRewards", RankNetCommand.HandleRankRewardsResponse},
                {"NewMachineDialogSeen", NewMachineAddedNetCommand.HandleNewMachineDialogSeenResponse},
                {"GetNewMachineDialogStatus", NewMachineAddedNetCommand.HandleNewMachineAddedResponse},
                {"CriticalClientError", CriticalClientEventNetCommand.HandleCriticalClientEventResponse},
                {"LogBillingFailure", BillingFailureNetCommand.HandleLogBillingFailureResponse},
                {"IsSyncNeeded", SyncGuestNetCommand.HandleIsSyncNeededResponse},
                {"CMD_REMOTE_CONFIG", RemoteConfigNetCommand.HandleRemoteConfigResponse},
                {"CMD_USER_LOG", TraceLogNetCommand.HandleTraceLogResponse},
                {"CMD_USER_EXCEPTION_LOG", ErrorLogNetCommand.HandleErrorLogResponse},
                {"CMD_SYSTEM_INFO", SystemInfoNetCommand.HandleSystemInfoResponse},
                {"NotificationChannel", NotificationChannelNetCommand.HandleNotificationChannelServerResponse},
                {"CMD_SHARE_ACTION", ShareActionNetCommand.HandlePublishActionResponse},
                {"CMD_MIXPANEL", MixpanelNetCommand.HandleMixpanelRequestResponse},
                {"Login", LoginNetCommand.HandleLoginResponse},
                {"GetUnconsumedPurchases", PurchasesNetCommand.HandleGetUnconsumedPurchasesResponse},
                {"ConsumeMobilePurchase", PurchasesNetCommand.HandleConsumePurchaseOnSlotsClubServerResponse},
                {"CollectPurchase", PurchasesNetCommand.HandleCollectPurchaseResponse},
                {"CollectHourlyBonus", CollectHourlyBonusNetCommand.HandleCollectHourlyBonusResponse},
                {"GetHourlyBonus", GetHourlyBonusNetCommand.HandleGetHourlyBonusResponse},
                {"GivePurchaseBonus", PurchasesNetCommand.HandleGivePurchaseBonusResponse}

            };
    }
}
