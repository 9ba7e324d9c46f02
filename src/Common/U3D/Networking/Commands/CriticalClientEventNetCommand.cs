/*
 * Reports a critical client-side error to the server as a CriticalClientError command, tagged with
 * the runtime platform and client version. The reply is only traced and not acted on.
 */
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Core;

using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;

using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class CriticalClientEventNetCommand : SlotsClubNetCommandBase
    {
        public CriticalClientEventNetCommand() : base()
        {
        }

        #region Command Senders
        public static void SendCriticalClientEvent(string type, string errorMsg, string extraInfo)
        {
			var configManager = IocManager.Default.Resolve<IConfigurationManager>();
            float clientVersion = configManager.ConfigurationData.AppConfigParameters.ClientVersion;

            RuntimePlatform platform = configManager.RuntimePlatform;

            BaseServerRequest request = SlotsClubNetCommandBase.CreateServerRequest( "CriticalClientError" );
            request.AddSafeParamToVars( "type", type );
            request.AddSafeParamToVars( "error_msg", errorMsg );
            request.AddSafeParamToVars("extra_info", extraInfo);
            // Joins platform and version with an underscore: Android and 1.5 give Android_1.5
            // where the current culture uses a dot, since concatenation formats the float with the
            // current culture. CreateServerRequest has already added a version var, so two vars
            // share this name.
            request.AddSafeParamToVars( "version", platform + "_" + clientVersion );
            NetCommandBase.SendRequest( request );
        }

        #endregion

        #region Response Handlers

        public static void HandleCriticalClientEventResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "CriticalEventNetCommand::HandleCriticalClientEventResponse");
        }
        #endregion
    }
}
