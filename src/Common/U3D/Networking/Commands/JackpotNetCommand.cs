/*
 * Asks the server for current jackpot amounts and applies the reply to the lobby. RequestJackpot
 * sends a bare GetJackpots request. HandleJackpotUpdatedResponse validates the reply and
 * deserializes it into JackpotsObj. For each entry it writes the amount onto the lobby machine
 * with the matching id, then publishes that entry through the messenger. Any exception during this
 * work is caught and logged to console and file, not rethrown.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Handles Jackpots command.</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>class</type>
    //            <name>JackpotNetCommand</name>
    //            <parent>SlotsClubNetCommandBase</parent>
    //            <filename>JackpotNetCommand.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //    </usage>
    //</doc>
    
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Messaging;
    using BRIRENEX.Common.Network.Commands;
    using BRIRENEX.Common.Network.Interfaces;
    using BRIRENEX.Common.Network.Requests;
    using BRIRENEX.Common.Modularity;
    using BRIRENEX.Common.Serialization;
    
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Configuration;
    using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
    
    
    public class JackpotNetCommand : SlotsClubNetCommandBase {
    
        #region Public methods
        public static void RequestJackpot() {
            LogHelper.Log(LogOperationType.Trace, "JackpotNetCommand::RequestJackpot");
            var request = CreateServerRequest("GetJackpots");
            SendRequest(request);
        }
        #endregion
    
        #region Handlers
        public static void HandleJackpotUpdatedResponse(string command, string response, string error) {
            LogHelper.Log(LogOperationType.Trace, "JackpotNetCommand::HandleJackpotUpdatedResponse");

            JackpotsObj jackpotsObj;
            // An invalid response returns early without logging here. The out value is discarded
            // either way, because the response is parsed again below.
            if (!IsResponseValid(command, response, error, out jackpotsObj)) {
                return;
            }

            try {
                jackpotsObj = JsonSerializer.CreateDataObj<JackpotsObj>(response);
                if (jackpotsObj != null && !jackpotsObj.IsErroneous()) {
                    var lobbyData = IocManager.Default.Resolve<ILobbyData>();
                    foreach (var jackpot in jackpotsObj.Jackpots) {
                        var defaultSlotMachine = lobbyData.GetMachineById(jackpot.MachineId);
                        // The lobby machine is updated before the jackpot is published, so a
                        // subscriber that reads lobby data during the publish already sees the new
                        // amount.
                        defaultSlotMachine.Jackpot = jackpot.Jackpot;
                        Messenger.Default.Publish(jackpot);
                    }
                    // The summary trace runs only after the whole loop. If one entry throws
                    // partway through, earlier machines keep their new amounts and this log line
                    // is skipped.
                    LogHelper.Log(LogOperationType.Trace, jackpotsObj.ToString());
                }
            } catch (System.Exception e) {
                LogHelper.LogException(
                    LogOperationType.ServerRespose,
                    "There was an exception in JackpotNetCommand::HandleJackpotUpdatedResponse!\n",
                    e,
                    LogTarget.Console | LogTarget.File);
            }
        }
        #endregion
    }
}
