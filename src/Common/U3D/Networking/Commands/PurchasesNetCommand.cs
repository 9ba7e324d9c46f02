/*
 * Sends the purchase-related server commands, handles their replies, and defines the JSON data
 * objects that those replies are read into. Each request method builds a named request with
 * CreateServerRequest, adds at most one parameter, and sends it with SendRequest. The matching
 * Handle...Response methods receive the command, response and error strings. Only the consume and
 * collect handlers act on a reply: they validate it, deserialize it, and then publish progress,
 * dialog and loader payloads through Messenger or set IUserData.IsUpdateNewCurrency. The other
 * handlers only write a trace line.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
    using cyreno.SlotsClub.Common.U3D.CommonBase;
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
    using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;

    using BRIRENEX.Common.Extensions;
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Messaging;
    using BRIRENEX.Common.Modularity;
    using BRIRENEX.Common.Network.Commands;
    using BRIRENEX.Common.Network.Requests;
    using BRIRENEX.Common.Serialization;
    using BRIRENEX.Common.Serialization.Json;

    #region CollectPurchaseObj
    /// <summary>
    /// Reply shape for CollectPurchase. The JSON key "packageId" fills ProductId and
    /// "transactionId" fills Receipt, so the property names do not match the wire names.
    /// HandleCollectPurchaseResponse reads only Success, together with the IsErroneous check
    /// inherited from BaseDataObj.
    /// </summary>
    [JsonDataContract]
    public class CollectPurchaseObj : BaseDataObj
    {
        public CollectPurchaseObj()
        {
        }

        [JsonDataMember(Name = "amount")]
        public long Amount { get; set; }

        [JsonDataMember(Name = "pid")]
        public int Pid { get; set; }

        [JsonDataMember(Name = "success")]
        public bool Success { get; set; }

        [JsonDataMember(Name = "money")]
        public long Money { get; set; }

        [JsonDataMember(Name = "type")]
        public long Type { get; set; }

        [JsonDataMember(Name = "packageId")]
        public string ProductId { get; set; }

        [JsonDataMember(Name = "transactionId")]
        public string Receipt { get; set; }

        /// <summary>
        /// ProductId and Receipt are left out of this text, so log output never shows the package
        /// or transaction identifiers.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("[CollectPurchaseObj]");
            builder.AppendLine("Amount: " + this.Amount);
            builder.AppendLine("Pid: " + this.Pid);
            builder.AppendLine("Success: " + this.Success);
            builder.AppendLine("Money: " + this.Money);
            builder.AppendLine("Type: " + this.Type);
            return builder.ToString();
        }
    }
    #endregion

    public class PurchasesNetCommand : SlotsClubNetCommandBase
    {
        #region Get Unconsumed Purchases
        /// <summary>
        /// Sends the command with no parameters. Its handler below only traces, so nothing in this
        /// class reads the reply.
        /// </summary>
        public static void GetUnconsumedPurchases()
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::GetUnconsumedPurchases");
            BaseServerRequest request = CreateServerRequest("GetUnconsumedPurchases");
            SendRequest(request);
        }

        public static void HandleGetUnconsumedPurchasesResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::HandleGetUnconsumedPurchasesResponse");
        }
        #endregion

        #region Consume Purchase
        /// <summary>
        /// The server command name here is ConsumeMobilePurchase. The transaction id goes under the
        /// "transactionId" key, and the reply is read back as ConsumeMobilePurchaseObj.
        /// </summary>
        public static void ConsumePurchaseOnSlotsClubServer(string transactionId)
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::ConsumePurchaseOnSlotsClubServer");
            BaseServerRequest request = CreateServerRequest("ConsumeMobilePurchase");
            request.AddSafeParamToVars("transactionId", transactionId);
            SendRequest(request);
        }

        public static void HandleConsumePurchaseOnSlotsClubServerResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::HandleConsumePurchaseOnSlotsClubServerResponse");

            // check response
            string retError;
            // On an invalid response, retError is filled but not used here. The whole parsing
            // block is skipped, and only the loader payload at the end is published, with no error
            // dialog.
            bool resultResponse = IsResponseValidStr(response, error, out retError);
            if (resultResponse)
            {
                try
                {
                    // If deserialization or any later step throws, control jumps to the catch
                    // block, which logs the exception and shows the purchase error dialog.
                    ConsumeMobilePurchaseObj consumeMobilePurchaseObj = JsonSerializer.CreateDataObj<ConsumeMobilePurchaseObj>(response);
                    if (consumeMobilePurchaseObj.IsResultOk)
                    {
                        // The success payload carries the TransactionId echoed in the reply, not
                        // the one passed to ConsumePurchaseOnSlotsClubServer.
                        Messenger.Default.Publish(new PurchaseProgressPayload(PurchaseProgressState.PurchaseConsumeSuccess, null, consumeMobilePurchaseObj.TransactionId));
                        IGameManager gameManager = IocManager.Default.Resolve<IGameManager>();
                        // While the special purchase dialog is open, the notification dialog and
                        // bet-line payloads are not published. Only the currency-update flag on
                        // the user data is set.
                        if (gameManager.IsSpecialPurchaseDialogOpen)
                        {
                            IUserData userData = IocManager.Default.Resolve<IUserData>();
                            userData.IsUpdateNewCurrency = true;
                        }
                        else
                        {
                            Messenger.Default.Publish(new MaximumBetLinesPayload());
                            Messenger.Default.Publish<BaseOpenDialogPayload>(new PurchaseNotifyOpenDialogPayload(consumeMobilePurchaseObj, DialogPriority.High));
                            // On this branch the same loader payload is published again after the
                            // try block, so it goes out twice.
                            Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));
                        }

                    }
                    else
                    {
                        // show error
                        ShowPurchaseErrorDialog();
                    }
                }
                catch (Exception ex)
                {
                    // The failure is written both to the billing trace and to the general
                    // exception log with the ServerRespose operation type.
                    BaseLogHelper.LogBillingTrace("There was an exception in " + "PurchasesNetCommand::HandleConsumePurchaseOnSlotsClubServerResponse" + "!\n" + ex);
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in " + "PurchasesNetCommand::HandleConsumePurchaseOnSlotsClubServerResponse" + "!\n", ex);

                    // show error
                    ShowPurchaseErrorDialog();
                }
            }

            // This runs on every path: an invalid response, a result that is not OK, an exception,
            // and success.
            Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));
        }

        /// <summary>
        /// Shared by two cases, a reply whose result is not OK and an exception while handling the
        /// reply. It publishes a consume-error progress payload with no transaction id, then a
        /// high-priority error dialog with fixed text.
        /// </summary>
        private static void ShowPurchaseErrorDialog()
        {
            Messenger.Default.Publish(new PurchaseProgressPayload(PurchaseProgressState.PurchaseConsumeError, null));
            Messenger.Default.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong", "(2003)", "Something went wrong with payment service, Please try again later or contact support.", "OK", false));
        }
        #endregion

        #region Collect Purchase
        /// <summary>
        /// The purchase id is formatted with the invariant culture, so the parameter text does not
        /// depend on the device locale. For example, 42 is sent as "42".
        /// </summary>
        public static void CollectPurchase(int purchaseId)
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::CollectPurchase");
            BaseServerRequest request = CreateServerRequest("CollectPurchase");
            request.AddSafeParamToVars("pid", purchaseId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            SendRequest(request);
        }

        /// <summary>
        /// Handles the reply to CollectPurchase. A collected purchase flags the user data, so the
        /// GetUserCurrency element of the same reply syncs the balance. Every path hides the loader
        /// that the purchase confirmation dialog showed.
        /// </summary>
        public static void HandleCollectPurchaseResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::HandleCollectPurchaseResponse");

            string retError;
            // An invalid response is logged with the error text from IsResponseValidStr, and the
            // reply is not parsed.
            if (!IsResponseValidStr(response, error, out retError))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, retError);
            }
            else
            {
                try
                {
                    CollectPurchaseObj collectPurchaseObj = JsonSerializer.CreateDataObj<CollectPurchaseObj>(response);
                    // All three checks must pass before the flag is set. These are a non-null
                    // object, no error reported by BaseDataObj, and Success true. A reply with
                    // success false leaves the user data unchanged.
                    if (collectPurchaseObj != null && !collectPurchaseObj.IsErroneous() && collectPurchaseObj.Success)
                    {
                        IUserData userData = IocManager.Default.Resolve<IUserData>();
                        userData.IsUpdateNewCurrency = true;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so the loader payload below is
                    // still published.
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in " + "PurchasesNetCommand::HandleCollectPurchaseResponse" + "!\n", ex);
                }
            }

            Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));
        }
        #endregion

        #region Consume Purchase Bonus
        /// <summary>
        /// The server command sent here is CollectPurchaseBonus even though the method is named for
        /// consuming. Its handler only writes a trace.
        /// </summary>
        public static void ConsumePurchaseBonusOnSlotsClubServer(string transactionId)
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::ConsumePurchaseBonusOnSlotsClubServer");
            BaseServerRequest request = CreateServerRequest("CollectPurchaseBonus");
            request.AddSafeParamToVars("transactionId", transactionId);
            SendRequest(request);
        }

        public static void HandleConsumePurchaseBonusOnSlotsClubServerResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::HandleConsumePurchaseBonusOnSlotsClubServerResponse");
        }
        #endregion

        #region GivePurcahseBonus
        /// <summary>
        /// Sends GivePurchaseBonus with no parameters. The reply handler only writes a trace.
        /// </summary>
        public static void GivePurcahseBonus()
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::GivePurcahseBonus");
            BaseServerRequest request = CreateServerRequest("GivePurchaseBonus");
            SendRequest(request);
        }

        public static void HandleGivePurchaseBonusResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "PurchasesNetCommand::HandleGivePurchaseBonusResponse");
        }
        #endregion
    }

    #region ConsumeMobilePurchaseObj
    /// <summary>
    /// Reply shape for ConsumeMobilePurchase. The JSON key "result" fills IsResultOk, which decides
    /// between the success and error paths. The whole object is handed to
    /// PurchaseNotifyOpenDialogPayload.
    /// </summary>
    [JsonDataContract]
    public class ConsumeMobilePurchaseObj : BaseDataObj
    {
        public ConsumeMobilePurchaseObj()
        {
        }

        [JsonDataMember(Name = "result")]
        public bool IsResultOk { get; set; }

        [JsonDataMember(Name = "transactionId")]
        public string TransactionId { get; set; }

        [JsonDataMember(Name = "coinsBought")]
        public int CoinsBought { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("[ConsumeMobilePurchaseObj]");
            builder.AppendLine("IsResultOk: " + this.IsResultOk);
            builder.AppendLine("TransactionId: " + this.TransactionId);
            builder.AppendLine("CoinsBought: " + this.CoinsBought);
            return builder.ToString();
        }
    }
    #endregion

    #region PurchasesStatusObj
    /// <summary>
    /// Wraps the "purchases" array as a list of PurchaseObj.
    /// </summary>
    [JsonDataContract]
    public class PurchasesStatusObj : BaseDataObj
    {
        public PurchasesStatusObj()
        {
        }

        [JsonDataMember(Name = "purchases")]
        public List<PurchaseObj> Purchases { get; set; }

        public override string ToString()
        {
            // When Purchases is null or empty, only the two header lines are written. Null entries
            // in the list are skipped rather than printed.
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("[PurchasesStatusObj]");
            builder.AppendLine("Purchases:");
            if (!Purchases.IsNullOrEmpty())
                foreach (var purchase in Purchases)
                {
                    if (purchase == null)
                        continue;

                    builder.AppendLine(purchase.ToString());
                }

            return builder.ToString();
        }
    }

    /// <summary>
    /// A single purchase entry with an id and an amount, read from the "id" and "amount" keys.
    /// </summary>
    [JsonDataContract]
    public class PurchaseObj : BaseDataObj
    {
        public PurchaseObj()
        {
        }

        [JsonDataMember(Name = "amount")]
        public long Amount { get; set; }

        [JsonDataMember(Name = "id")]
        public int Id { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("[PurchaseObj]");
            builder.AppendLine("Amount: " + this.Amount);
            builder.AppendLine("Id: " + this.Id);
            return builder.ToString();
        }
    }
    #endregion
}
