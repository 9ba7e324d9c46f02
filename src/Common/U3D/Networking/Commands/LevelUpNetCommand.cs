/*
 * Handles the server's level-up reply. The reply is validated, parsed into LevelUpBonusObj,
 * traced, and published through the messenger for the rest of the client to react to. No request
 * is sent from here; this class only consumes the response. Parse or publish failures are caught
 * and logged to console and file.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Handles LevelUp command.</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>class</type>
    //            <name>LevelUpNetCommand</name>
    //            <parent>SlotsClubNetCommandBase</parent>
    //            <filename>LevelUpNetCommand.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //    </usage>
    //</doc>
    
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Messaging;
    using BRIRENEX.Common.Serialization;
    
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
    
    
    public class LevelUpNetCommand : SlotsClubNetCommandBase {
    
        #region Handlers
        public static void HandleLevelUpResponse(string command, string response, string error) {
            LogHelper.Log(LogOperationType.Trace, "LevelUpNetCommand::HandleLevelUpResponse");
            LevelUpBonusObj levelUpBonusObj;
            if (!IsResponseValid(command, response, error, out levelUpBonusObj)) {
                // On an invalid response, the Error text of the out object is logged before
                // returning.
                LogHelper.LogError(LogOperationType.ServerRespose, levelUpBonusObj.Error, LogTarget.Console | LogTarget.File);
                return;
            }
    
            try {
                // The response is parsed again here, replacing the object produced by the
                // validation step.
                levelUpBonusObj = JsonSerializer.CreateDataObj<LevelUpBonusObj>(response);
                // An erroneous object is dropped without a log line. Only a clean result is traced
                // and published.
                if (!levelUpBonusObj.IsErroneous()) {
                    LogHelper.Log(LogOperationType.Trace, levelUpBonusObj.ToString());
                    Messenger.Default.Publish(levelUpBonusObj);
                }
            } catch (System.Exception e) {
                LogHelper.LogException(
                    LogOperationType.ServerRespose,
                    "There was an exception in LevelUpNetCommand::HandleLevelUpResponse!\n",
                    e,
                    LogTarget.Console | LogTarget.File);
            }
        }
        #endregion
    }
}
