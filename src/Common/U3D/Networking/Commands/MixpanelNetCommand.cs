/*
 * Sends an analytics payload as a "CMD_MIXPANEL" request built directly as a BaseServerRequest. An
 * endpoint can be supplied to override the target. The response handler only writes a trace line.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Handles Mixpanel command.</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>class</type>
    //            <name>MixpanelNetCommand</name>
    //            <parent>SlotsClubNetCommandBase</parent>
    //            <filename>MixpanelNetCommand.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //    </usage>
    //</doc>    
    
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Network.Commands;
    using BRIRENEX.Common.Network.Requests;
    
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
    
    
    public class MixpanelNetCommand : SlotsClubNetCommandBase {
    
        #region Public methods
        public static void SendMixpanelRequest(string data, string endPoint = null) {
            LogHelper.Log(LogOperationType.Trace, "MixpanelNetCommand::SendMixpanelRequest");
            var request = new BaseServerRequest("CMD_MIXPANEL");
            // Initialize is called only for a non-empty endPoint. With null or "", the request is
            // sent as the constructor left it.
            if (!string.IsNullOrEmpty(endPoint)) {
                request.Initialize(endPoint);
            }
            request.AddSafeParamToVars("data", data);
            SendRequest(request, HandleMixpanelRequestResponse);
        }
        #endregion
    
        #region Handlers
        /// <summary>
        /// Nothing from the response is read or published.
        /// </summary>
        public static void HandleMixpanelRequestResponse(string command, string response, string error) {
            LogHelper.Log(LogOperationType.Trace, "MixpanelNetCommand::HandleMixpanelRequestResponse");
        }
        #endregion
    }
}
