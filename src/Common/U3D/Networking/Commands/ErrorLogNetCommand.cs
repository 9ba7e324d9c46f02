/*
 * Handles the server's reply to an error-log upload: it checks the reply, logs the raw error
 * string when the check fails, and then calls DeleteErrorLogFile with true after a failed check
 * and false after a passing one.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class ErrorLogNetCommand : SlotsClubNetCommandBase
	{
        public static void HandleErrorLogResponse(string command, string response, string error)
        {
            string errorMsg;
            var isResponseValidStr = IsResponseValidStr(response, error, out errorMsg);

            if (!isResponseValidStr)
            {
                LogHelper.LogError(LogOperationType.ServerRespose, error);
            }
            ErrorLogger.Default.DeleteErrorLogFile(!isResponseValidStr);
        }
    }
}
