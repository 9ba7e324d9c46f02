/*
 * Handles the A/B test reply. It checks the reply, parses it into an AbTestsObj and stores that in
 * IGlobalNetworkData.AbTestsObj for the rest of the client. An invalid, null or erroneous reply
 * leaves the stored object as it was, and exceptions are logged and not thrown.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class AbTestNetCommand : SlotsClubNetCommandBase
    {
        public static void HandleAbTestResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "AbTestNetCommand::HandleAbTestResponse");

            AbTestsObj abTestsResultObj;
            // The out object from IsResponseValid supplies the error text that is logged when the
            // check fails.
            if (!IsResponseValid(command, response, error, out abTestsResultObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, abTestsResultObj.Error, LogTarget.Console | LogTarget.File);
                return;
            }

            try
            {
                // The raw response is parsed again here, and the result replaces the object that
                // came from the check.
                abTestsResultObj = JsonSerializer.CreateDataObj<AbTestsObj>(response);

                // This returns without logging anything and keeps any earlier AbTestsObj in the
                // global data.
                if (abTestsResultObj == null || abTestsResultObj.IsErroneous())
                {
                    return;
                }

                var globalNetworkData = IocManager.Default.Resolve<IGlobalNetworkData>();
                globalNetworkData.AbTestsObj = abTestsResultObj;
            }
            catch (System.Exception e)
            {
                LogHelper.LogException(LogOperationType.ServerRespose, "AbTestNetCommand::HandleAbTestResponse!\n", e, LogTarget.Console | LogTarget.File);
            }
        }
    }
}
