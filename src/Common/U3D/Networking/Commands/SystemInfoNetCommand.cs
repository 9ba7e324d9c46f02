/*
 * Handles the system-info reply by writing one trace entry to the console; the response and error
 * arguments are not read, and nothing is published.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Logger.Base;

#pragma warning disable 1591
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class SystemInfoNetCommand : SlotsClubNetCommandBase
    {
        public static void HandleSystemInfoResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "SystemInfoNetCommand::HandleSystemInfoResponse", LogTarget.Console);
        }
    }
}
#pragma warning restore 1591
