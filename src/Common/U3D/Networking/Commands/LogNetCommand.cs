/*
 * Sends a client log entry to the server. The log type picks the command name, and that command
 * picks the servlet URL resolved from the network client. The request carries the device id, the
 * session guid, the numeric log type, the text itself, and a token derived from the device id.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Log Commands</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>class</type>
    //            <name>LogNetCommand</name>
    //            <parent>SlotsClubNetCommandBase</parent>
    //            <filename>LogNetCommand.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //    </usage>
    //</doc>
    
    using System.Globalization;
    
    using BRIRENEX.Common.Logging;
    using BRIRENEX.Common.Modularity;
    using BRIRENEX.Common.Network.Commands;
    using BRIRENEX.Common.Network.Interfaces;
    using BRIRENEX.Common.Network.Requests;
    
    using cyreno.SlotsClub.Common.U3D.Configuration;
    using cyreno.SlotsClub.Common.U3D.Helpers;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
    
    
    public class LogNetCommand : SlotsClubNetCommandBase {
    
        #region Public methods
        public static void SendLogToServer(LogSourceType logType, string logString) {
            // The request is created under "CMD_USER_LOG" but is re-initialized and given a new
            // command below. The command actually sent is therefore the one chosen from logType.
            var request = CreateServerRequest("CMD_USER_LOG");
            var command = string.Empty;
            // Trace maps to CMD_USER_LOG, Error to CMD_USER_EXCEPTION_LOG and SysInfo to
            // CMD_SYSTEM_INFO. Any other value leaves command as string.Empty, and that empty
            // value is passed on to the servlet lookup.
            switch (logType) {
                case LogSourceType.Trace:
                    command = "CMD_USER_LOG";
                    break;
                case LogSourceType.Error:
                    command = "CMD_USER_EXCEPTION_LOG";
                    break;
                case LogSourceType.SysInfo:
                    command = "CMD_SYSTEM_INFO";
                    break;
            }
            
            var networkClient = IocManager.Default.Resolve<INetworkClientCore>();
            var servletURL = networkClient.GetServletByCommand(command);
            // Initialize and SetCmd must use the same command so the URL and the command name
            // match.
            request.Initialize(servletURL);
            request.SetCmd(command);
    
            IConfigurationManager configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            string data1 = configurationManager.SysInfo.DeviceUniqueIdentifier;
            // The token is computed from the characters of the same device id that is sent as
            // "did".
            var token = HashCreationHelper.CreatePhpToken(data1.ToCharArray());
            request.AddSafeParamToVars("did", configurationManager.SysInfo.DeviceUniqueIdentifier);
            request.AddSafeParamToVars("sid", configurationManager.Guid.ToString());
            // The enum's integer value is sent, formatted with the invariant culture so the digits
            // don't depend on device locale.
            request.AddSafeParamToVars("type", ((int)logType).ToString(CultureInfo.InvariantCulture));
            request.AddSafeParamToVars("data", logString);
            request.AddSafeParamToVars("token", token);
            
            NetCommandBase.SendRequest(request);    
        }
        #endregion
    }
}
