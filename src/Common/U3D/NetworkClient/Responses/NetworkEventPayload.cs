/*
 * Fixes the generic network payload to JsonData, so every response arrives as raw JSON, and
 * declares one subclass per server response kind. The subclasses hold no logic; their distinct
 * types let code tell response kinds apart by type alone. Two of them also carry already-typed
 * Facebook data next to the raw JSON.
 */
using System;
using System.Collections.Generic;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.Responses
{
  /// <summary>
  /// Base command response payload
  /// </summary>
  public abstract class NetworkEventPayload : BaseNetworkEventPayload<JsonData>
  {
    /// <summary>
    /// Leaves every property at its default. None of the subclasses below declares a constructor,
    /// so they all start this way. Their values are filled in afterwards through the public setters
    /// and the protected internal EventType setter.
    /// </summary>
    protected NetworkEventPayload() : base(){}

    /// <summary>
    /// Runs the parameterless base constructor and then assigns the same five properties that the
    /// base class's full constructor sets, so the result matches that overload. A null error and
    /// exception mean the response carried no failure.
    /// </summary>
    protected NetworkEventPayload(string eventType, JsonData response, string error,
      Exception exception = null, IDictionary<string, object> responseArgs = null)
    {
      EventType = eventType;
      Response = response;
      Error = error;
      Exception = exception;
      ResponseArgs = responseArgs;
    }
  }

  /// <summary>
  /// Each empty subclass below only adds a distinct type; its data sits in the inherited Response
  /// JSON and status properties.
  /// </summary>
  public class SpinEventPayload : NetworkEventPayload {}

  public class LoginEventPayload : NetworkEventPayload {}

  public class LevelBonusEventPayload : NetworkEventPayload { }

  public class LevelInfoEventPayload : NetworkEventPayload { }

  public class CollectLevelUpEventPayload : NetworkEventPayload { }

  public class CollectBonusPotEventPayload : NetworkEventPayload { }

  public class BonusPotStatusEventPayload : NetworkEventPayload { }

  public class PurchasesStatusEventPayload : NetworkEventPayload { }

  public class GetAdminDepositsEventPayload : NetworkEventPayload { }

  public class CollectPurchasesEventPayload : NetworkEventPayload { }

  public class GetUnconsumedPurchases : NetworkEventPayload { }

  public class ConsumeMobilePurchaseEventPayload : NetworkEventPayload { }

  public class UserInfoEventPayload : NetworkEventPayload { }

  public class MachineInfoEventPayload : NetworkEventPayload { }

  public class UserCurrencyEventPayload : NetworkEventPayload { }

  public class InitParamsEventPayload : NetworkEventPayload { }

  public class FriendsEventPayload : NetworkEventPayload { }

  public class AbTestsEventPayload : NetworkEventPayload { }

  public class JackpotEventPayload : NetworkEventPayload { }

  public class KeyStatusEventPayload : NetworkEventPayload { }

  public class RemoteConfigEventPayload : NetworkEventPayload { }

  public class PurchasePackagesEventPayload : NetworkEventPayload { }

  public class ReplenishCoinsEventPayload : NetworkEventPayload { }

  public class RedirectEventPayload : NetworkEventPayload { }

  /// <summary>
  /// Adds the deserialized friends list next to the raw Response. It stays null until a caller
  /// assigns it.
  /// </summary>
  public class AllSocialFriendsEventPayload : NetworkEventPayload
  {
    public ServerRawDataObjects.Facebook.AllFriendsData SocialFriendsData { get; set; }
  }

  /// <summary>
  /// Adds the kind of social request and the parsed recipient data. Both stay at their defaults
  /// until a caller assigns them.
  /// </summary>
  public class AppRequestEventPayload : NetworkEventPayload
  {
    public Social.Facebook.SocialRequestType SocialRequestType { get; set; }
    public ServerRawDataObjects.Facebook.AppRequestResponseData AppRequestResponseData { get; set; }
  }

  public class GetInvitableFriendsEventPayload : NetworkEventPayload { }

  public class GetInvitedFriendsEventPayload : NetworkEventPayload { }

  public class InviteFriendsEventPayload : NetworkEventPayload { }

  public class FriendsGiftsStatusEventPayload : NetworkEventPayload { }

  public class CollectGiftsEventPayload : NetworkEventPayload { }

  public class HotSymbolEventPayload : NetworkEventPayload { }

  public class CollectHotSymbolEventPayload : NetworkEventPayload { }

  public class AdminMessagesEventPayload : NetworkEventPayload { }

  public class ReplenishCoinsStatusPayload : NetworkEventPayload { }

  public class GetPromoEventPayload : NetworkEventPayload { }

  public class RankStatusEventPayload : NetworkEventPayload { }

  public class InvitedFriendsByTokensEventPayload : NetworkEventPayload { }
    
  public class RankLadderEventPayload : NetworkEventPayload { }

  public class RankRewardsEventPayload : NetworkEventPayload { }

  public class CriticalEventPayload : NetworkEventPayload { } 

  public class CriticalClientErrorPayload : NetworkEventPayload { }

  public class LogBillingFailurePayload : NetworkEventPayload { } 

  public class AuthEventPayload : NetworkEventPayload { }

  public class FacebookAuthEventPayload : NetworkEventPayload { }

  public class FetchRequestsEventPayload : NetworkEventPayload { }

  public class DeleteRequestsEventPayload : NetworkEventPayload{ }

  public class BundlesJsonEventPayload : NetworkEventPayload { }

  /// <summary>
  /// The three trace payloads share the same JSON-based shape as every other type here. Only their
  /// type tells them apart.
  /// </summary>
  public class TraceLogEventPayload : NetworkEventPayload { }

  public class TraceExceptionEventPayload : NetworkEventPayload { }

  public class TraceInfoEventPayload : NetworkEventPayload { }

  public class GuestSyncEventPayload : NetworkEventPayload { }

  public class SetGiftSpinEventPayload: NetworkEventPayload { }

  public class ClientSessionEventPayload : NetworkEventPayload { }

  public class GetPurchasesBonusEventPayload : NetworkEventPayload { }

  public class CollectPurchasesBonusEventPayload : NetworkEventPayload { }

  public class SentGiftsEventPayload : NetworkEventPayload { }

  public class NotificationChannelEventPayload : NetworkEventPayload { }

  public class NewMachineAddedEventPayload : NetworkEventPayload { }

  public class NewMachineDialogSeen : NetworkEventPayload { }

  public class IsSyncNeededEventPayload : NetworkEventPayload { }

  public class ShareActionEventPayload : NetworkEventPayload { }

  /// <summary>
  /// Like the rest, this type adds nothing beyond its own type identity.
  /// </summary>
  public class MixpanelEventPayload : NetworkEventPayload { }
}
