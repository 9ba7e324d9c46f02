/*
 * Sends an event to the server under the "MixpanelEvent" command. SendMixpanelEvent takes up to
 * five strings and adds each one as a "data" parameter. It sends the request with
 * HandleMixpanelEventResponse as the callback, and that handler only writes a trace line.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Handles MixpanelEvent command.</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>class</type>
    //            <name>MixpanelEventNetCommand</name>
    //            <parent>SlotsClubNetCommandBase</parent>
    //            <filename>MixpanelEventNetCommand.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //    </usage>
    //</doc>    
    
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Network.Commands;
    using BRIRENEX.Common.Network.Requests;
    
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
    
    
    public class MixpanelEventNetCommand : SlotsClubNetCommandBase {
    
        #region Public methods
        public static void SendMixpanelEvent(string data1, string data2 = "", string data3 = "", string data4 = "", string data5 = "") {
            LogHelper.Log(LogOperationType.Trace, "MixpanelEventNetCommand::SendMixpanelEvent");
            // The request comes from NetCommandBase.CreateRequest, not the CreateServerRequest
            // used by the other commands in this namespace.
            var request = NetCommandBase.CreateRequest("MixpanelEvent");
            // All five values use the same key "data". The optional ones default to an empty
            // string and are added even when the caller passes nothing.
            request.AddSafeParamToVars("data", data1);
            request.AddSafeParamToVars("data", data2);
            request.AddSafeParamToVars("data", data3);
            request.AddSafeParamToVars("data", data4);
            request.AddSafeParamToVars("data", data5);
            // The handler is passed explicitly, together with the extra arguments 0 and true.
            NetCommandBase.SendRequest(request, HandleMixpanelEventResponse, 0, true);
        }
        #endregion
        #region Handlers
        /// <summary>
        /// The response body and error are not inspected.
        /// </summary>
        public static void HandleMixpanelEventResponse(string command, string response, string error) {
            LogHelper.Log(LogOperationType.Trace, "MixpanelEventNetCommand::HandleMixpanelEventResponse");
        }
        #endregion
    }
}
