/*
 * Handles the admin messages reply. It checks the reply, parses an AdminMessagesObj, logs its text
 * dump and publishes one high-priority AdminMessageOpenDialogPayload for each message through the
 * messenger. A failed check, a null result or an erroneous result opens no dialogs, and exceptions
 * are logged.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Serialization;
using System;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class AdminMessagesNetCommand : SlotsClubNetCommandBase
    {
        public static void HandleAdminMessagesResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "AdminMessagesNetCommand::HandleAdminMessagesResponse");

            string errorMessage;
            if (!NetCommandBase.IsResponseValidStr(response, error, out errorMessage))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, errorMessage, LogTarget.Console | LogTarget.File);
                return;
            }

            try
            {
                var adminMessagesObj = JsonSerializer.CreateDataObj<AdminMessagesObj>(response);
                // A null object or an erroneous one skips both the trace log and all the dialogs.
                if (adminMessagesObj != null && !adminMessagesObj.IsErroneous())
                {
                    LogHelper.Log(LogOperationType.Trace, adminMessagesObj.ToString());
                    // A null Messages list throws here and is caught below. An empty list opens no
                    // dialogs.
                    foreach (var adminMessage in adminMessagesObj.Messages)
                    {
                        // Each message gets its own dialog at DialogPriority.High, published in
                        // the order it arrived.
                        Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new AdminMessageOpenDialogPayload(DialogPriority.High, adminMessage), false);
                    }
                }
            }
            catch (System.Exception e)
            {
                // Dialogs that were published before an exception stay published, and only the
                // rest are skipped.
                LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in AdminMessagesNetCommand::HandleAdminMessagesResponse!\n", e, LogTarget.Console | LogTarget.File);
            }
        }
    }
}
