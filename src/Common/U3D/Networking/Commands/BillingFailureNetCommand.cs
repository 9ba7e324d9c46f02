/*
 * Reports a failed store purchase to the server as a LogBillingFailure command, and traces the
 * server's reply without acting on it.
 */
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Core;

using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class BillingFailureNetCommand : SlotsClubNetCommandBase
    {
        public BillingFailureNetCommand() : base()
        {
        }

        #region Command Senders
        /// <summary>
        /// Sends the receipt, error text, extra info, transaction id, store, price and package id
        /// as string vars, added after the common user, version and cs parameters. No callback is
        /// passed at this call, so the reply is not bound to a handler here.
        /// </summary>
        public static void SendBillingFailure(string receipt, string errorMessage, string extraInfo, string transactionId, string store, string price, string packageId)
        {
            BaseServerRequest request = SlotsClubNetCommandBase.CreateServerRequest("LogBillingFailure");
            request.AddSafeParamToVars("receiptId", receipt);
            request.AddSafeParamToVars("errMsg", errorMessage);
            request.AddSafeParamToVars("extraInfo", extraInfo);
            request.AddSafeParamToVars("transactionId", transactionId);
            request.AddSafeParamToVars("store", store);
            request.AddSafeParamToVars("price", price);
            request.AddSafeParamToVars("packageId", packageId);
            NetCommandBase.SendRequest(request);
        }

        #endregion

        #region Response Handlers

        /// <summary>
        /// Ignores both the response and the error and only writes a trace line, so a rejected
        /// report is neither retried nor shown to the player.
        /// </summary>
        public static void HandleLogBillingFailureResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "BillingFailureNetCommand::HandleLogBillingFailureResponse");
        }

        #endregion

    }
}
