using System;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Logger.Messages;
using BRIRENEX.Common.Logging;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace BRIRENEX.Common.Logger
{
    /// <summary>
    /// The error log file ("ErrorLog.txt" in the local folder). Its uploads go as
    /// CMD_USER_EXCEPTION_LOG, and the reply deletes the sent file through DeleteErrorLogFile.
    /// The local folders must be registered before Default is first read.
    /// </summary>
    public class ErrorLogger : BaseLogger
    {
        private const string ErrorLogFileName = "ErrorLog";

        private static readonly object Locker = new object();
        private static ErrorLogger _default;

        private ErrorLogger()
            : base(LogSourceType.Error, ErrorLogFileName)
        {
        }

        public static ErrorLogger Default
        {
            get { return Locker.InitWithLock(ref _default, () => new ErrorLogger()); }
        }

        /// <summary>
        /// Builds the logger at start-up, right after the local folders are registered, so a
        /// missing folder shows at once rather than on the first error.
        /// </summary>
        public void Initialize()
        {
            Log("ErrorLogger: initialized", false);
        }

        public void WriteError(string source, string message, Exception exception)
        {
            WriteLogToFile(new ErrorLogMessage(source, message, exception));
        }

        /// <summary>
        /// Sends the current error file, or else the next file left from an earlier run.
        /// </summary>
        public void SendLogToServer()
        {
            SendPrimaryLogFileToServer();
        }

        public void DeleteErrorLogFile(bool isErroneous)
        {
            DeleteLogFile(isErroneous);
        }

        protected override void SendLogDataToServer(string logData)
        {
            LogNetCommand.SendLogToServer(LoggerLogType, logData);
        }
    }
}
