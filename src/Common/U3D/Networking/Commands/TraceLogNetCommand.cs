/*
 * Handles the trace-log upload reply. When the response is invalid, the error text is written to
 * console and file. DeleteTraceLogFile is called in every case and receives true when the response
 * failed.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Network.Commands;

#pragma warning disable 1591
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class TraceLogNetCommand : SlotsClubNetCommandBase
    {
        public static void HandleTraceLogResponse(string command, string response, string error)
        {
            string body;
            var isSucceeded = IsResponseValidStr(response, error, out body);
            if (!isSucceeded)
            {
                LogHelper.LogError(LogOperationType.ServerRespose, error, LogTarget.Console | LogTarget.File);
            }

            // Always delete whatever we sent to server.
            TraceLogger.Default.DeleteTraceLogFile(!isSucceeded);
        }
    }
}
#pragma warning restore 1591
