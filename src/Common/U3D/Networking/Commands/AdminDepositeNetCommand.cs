/*
 * Drives the admin deposit flow. HandleGetAdminDepositeResponse parses a GetAdminDepositsObj and
 * publishes one AdminDepositOpenDialogPayload per deposit, carrying its id, amount and message,
 * through the messenger. CollectDeposit sends "CollectAdminDeposit" with a deposit id.
 * HandleCollectDepositResponse marks IUserData.IsUpdateNewCurrency when that reply is valid, and
 * only logs when it is not.
 */
using System.Globalization;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using System;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class AdminDepositeNetCommand : SlotsClubNetCommandBase
    {
        public static void CollectDeposit(int depositId)
        {
            LogHelper.Log(LogOperationType.Trace, "AdminDepositeNetCommand::CollectDeposite");

            const string command = "CollectAdminDeposit";
            var serverRequest = CreateServerRequest(command);

            // Invariant culture keeps the id as plain digits, for example 1234 or -5, whatever the
            // device locale is.
            serverRequest.AddSafeParamToVars("depositId", depositId.ToString(CultureInfo.InvariantCulture));

            // No reply callback is passed here, unlike the auth requests, which pass
            // HandleServerAuthResponse.
            NetCommandBase.SendRequest(serverRequest);
        }

        /// <summary>
        /// The new balance arrives in the GetUserCurrency element of the same reply; a collected
        /// deposit flags the user data so that element syncs the balance shown.
        /// </summary>
        public static void HandleCollectDepositResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "AdminDepositeNetCommand::HandleCollectDepositResponse");

            string errorMessage;
            // On an invalid reply the error is only logged, and IsUpdateNewCurrency is left
            // unchanged.
            if (!NetCommandBase.IsResponseValidStr(response, error, out errorMessage))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, errorMessage, LogTarget.Console | LogTarget.File);
            }
            else
            {
                IocManager.Default.Resolve<IUserData>().IsUpdateNewCurrency = true;
            }
        }

        public static void HandleGetAdminDepositeResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "HotSymbolsNetCommand::HandleCollectHotSymbolsResponse");

            string errorMessage;
            if (!NetCommandBase.IsResponseValidStr(response, error, out errorMessage))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, errorMessage, LogTarget.Console | LogTarget.File);
                return;
            }

            try
            {
                var depositObj = JsonSerializer.CreateDataObj<GetAdminDepositsObj>(response);
                // A null reply, an erroneous one or a missing list means no dialogs are opened.
                if (depositObj != null && 
                    !depositObj.IsErroneous() && 
                   depositObj.Deposits != null)
                {
                    // Dialogs are published in list order, one per deposit. A null entry throws,
                    // and the catch logs it, so the entries after it are not shown.
                    foreach (var deposit in depositObj.Deposits)
                    {
                        Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new AdminDepositOpenDialogPayload(deposit.Id, deposit.Amount, deposit.Msg), false);
                    }
                }
            }
            catch (System.Exception e)
            {
                LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in HotSymbolsNetCommand::HandleCollectHotSymbolsResponse\n", e, LogTarget.Console | LogTarget.File);
            }
        }
    }
}
