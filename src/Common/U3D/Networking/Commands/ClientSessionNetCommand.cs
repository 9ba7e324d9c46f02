/*
 * Handles the client session reply from the server. A valid reply is parsed into ClientSessionObj
 * and shown to the player by publishing a high-priority ClientSessionOpenDialogPayload. Invalid or
 * unparsable replies are only logged and open no dialog.
 */
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Logger.Base;

using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using System;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class ClientSessionNetCommand : SlotsClubNetCommandBase
    {
        public ClientSessionNetCommand() : base()
        {
        }

        #region Response Handlers

        public static void HandleClientSessionResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "ClientSessionNetCommand::HandleClientSessionResponse");

            ClientSessionObj clientSessionObj;
            // A transport error is logged with the message built by IsResponseValid, and no dialog
            // opens on this path.
            if (!IsResponseValid(command, response, error, out clientSessionObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, clientSessionObj.Error, LogTarget.Console | LogTarget.File);
            }
            else
            {
                try
                {
                    clientSessionObj = JsonSerializer.CreateDataObj<ClientSessionObj>(response);

                    // A null or erroneous parse result is dropped without logging.
                    if (clientSessionObj != null && !clientSessionObj.IsErroneous())
                    {
                        LogHelper.Log(LogOperationType.Trace, clientSessionObj.ToString());

                        // The explicit type argument publishes the payload as
                        // BaseOpenDialogPayload rather than as its concrete type.
                        Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new ClientSessionOpenDialogPayload(DialogPriority.High, clientSessionObj));
                    }
                }
                catch (Exception exc)
                {
                    // Exceptions from parsing or publishing are logged but not rethrown, so no
                    // dialog opens.
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in ClientSessionNetCommand::HandleClientSessionResponse!\n", exc, LogTarget.Console | LogTarget.File);
                }
            }
        }

        #endregion

    }
}
