/*
 * Drives the new-machine announcement dialog. CheckNewMachineAdded asks the server whether a
 * dialog is pending. HandleNewMachineAddedResponse parses the reply and, when a dialog entry is
 * present, ShowNewMachineAddedDalog publishes an open-dialog payload for it.
 * SendNewMachineAddedDialogSeen reports back how the player left the dialog, and
 * HandleNewMachineDialogSeenResponse only logs when the server reports failure. In both handlers,
 * invalid responses and exceptions are logged to console and file, never rethrown.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>NewMachineAdded Commands</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>class</type>
    //            <name>NewMachineAddedNetCommand</name>
    //            <parent>SlotsClubNetCommandBase</parent>
    //            <filename>NewMachineAddedNetCommand.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //    </usage>
    //</doc>
    using System.Globalization;
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Modularity;
    using BRIRENEX.Common.Network.Commands;
    using BRIRENEX.Common.Serialization;

    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Configuration;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
    using BRIRENEX.Common.Messaging;

    public class NewMachineAddedNetCommand : SlotsClubNetCommandBase {

        #region Public methods
        public static void CheckNewMachineAdded() {
            LogHelper.Log(LogOperationType.Trace, "NewMachineAddedNetCommand::CheclNewMachineAdded");

            var request = CreateServerRequest("GetNewMachineDialogStatus");
            // The request's own Uid and Sid are copied into its vars as "uid" and "sid".
            request.AddSafeParamToVars("uid", request.Uid);
            request.AddSafeParamToVars("sid", request.Sid);
            SendRequest(request);
        }
        
        public static void SendNewMachineAddedDialogSeen(int machineId, bool enteredToPlay) {
            LogHelper.Log(LogOperationType.Trace, "NewMachineAddedNetCommand::SendNewMachineAddedDialogSeen");

            var request = CreateServerRequest("NewMachineDialogSeen");
            // Entering to play maps to 1 and dismissing maps to 2. For example, (42, false) sends
            // mId=42 and action=2.
            var action = (enteredToPlay) ? 1 : 2;
            // Invariant culture keeps the numeric text independent of device locale.
            request.AddSafeParamToVars("mId", machineId.ToString(CultureInfo.InvariantCulture));
            request.AddSafeParamToVars("action", action.ToString(CultureInfo.InvariantCulture));
            SendRequest(request);
        }

        #endregion

        #region Handlers
        public static void HandleNewMachineDialogSeenResponse(string command, string response, string error) {
            LogHelper.Log(LogOperationType.Trace, "NewMachineAddedNetCommand::HandleNewMachineDialogSeenResponse");

            string validResponse;
            // On failure, the out string is what gets logged. On success, that same string is used
            // as the message if parsing later throws.
            if (!IsResponseValidStr(response, error, out validResponse)) {
                LogHelper.LogError(LogOperationType.ServerRespose, validResponse, LogTarget.Console | LogTarget.File);
                return;
            }

            try {
                var newMachineDialogSeenObj = JsonSerializer.CreateDataObj<NewMachineDialogSeenObj>(response);
                // A log line is written only for a parsed, non-erroneous reply whose Success is
                // false. A successful reply produces no further action.
                if (newMachineDialogSeenObj != null && !newMachineDialogSeenObj.IsErroneous() && !newMachineDialogSeenObj.Success) {
                    LogHelper.LogError(LogOperationType.ServerRespose, "NewMachineDialogSeen request wasn't succeed", LogTarget.Console | LogTarget.File);
                }
            } catch (System.Exception e) {
                LogHelper.LogException(
                    LogOperationType.ServerRespose,
                    validResponse,
                    e,
                    LogTarget.Console | LogTarget.File);
            }
        }

        public static void HandleNewMachineAddedResponse(string command, string response, string error) {
            LogHelper.Log(LogOperationType.Trace, "NewMachineAddedNetCommand::HandleNewMachineAddedResponse");

            string validResponse;
            if (!IsResponseValidStr(response, error, out validResponse)) {
                LogHelper.LogError(LogOperationType.ServerRespose, validResponse, LogTarget.Console | LogTarget.File);
                return;
            }

            try {
                var newMachineAddedObj = JsonSerializer.CreateDataObj<NewMachineAddedObj>(response);
                // A reply with no newMachineDialog entry shows nothing. Only the id, name and
                // image URL are passed on.
                if (newMachineAddedObj != null && !newMachineAddedObj.IsErroneous() && newMachineAddedObj.Dialog != null) {
                    ShowNewMachineAddedDalog(newMachineAddedObj.Dialog.MachineId, newMachineAddedObj.Dialog.MachineName, newMachineAddedObj.Dialog.MachineImageUrl);
                }
            } catch (System.Exception e) {
                LogHelper.LogException(
                    LogOperationType.ServerRespose,
                    validResponse,
                    e,
                    LogTarget.Console | LogTarget.File);
            }
        }

        private static void ShowNewMachineAddedDalog(int machineId, string machineName, string machineImageUrl) {
            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            // The server id is looked up in the client's configured slot machine data. A machine
            // unknown to the client is silently skipped.
            var machine = configurationManager.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(machineId);
            if (machine == null) {
                return;
            }

            // An id of -1 also suppresses the dialog, even when the lookup above found a machine.
            if (machineId == -1) {
                return;
            }
            // The payload is published with the type argument BaseOpenDialogPayload rather than
            // its concrete type, at Normal priority.
            Messenger.Default.Publish<BaseOpenDialogPayload>(new NewMachineAddedOpenDialogPayload(machineId, machineName, machineImageUrl, DialogPriority.Normal));
        }
        #endregion
    }
}
