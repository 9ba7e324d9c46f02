using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Logger.Messages;
using BRIRENEX.Common.Logging;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace BRIRENEX.Common.Logger
{
    /// <summary>
    /// The trace log file ("TraceLog.txt" in the local folder). Its uploads go as CMD_USER_LOG,
    /// and the reply deletes the sent file through DeleteTraceLogFile. The local folders must be
    /// registered before Default is first read.
    /// </summary>
    public class TraceLogger : BaseLogger
    {
        private const string TraceLogFileName = "TraceLog";

        private static readonly object Locker = new object();
        private static TraceLogger _default;

        private TraceLogger()
            : base(LogSourceType.Trace, TraceLogFileName)
        {
        }

        public static TraceLogger Default
        {
            get { return Locker.InitWithLock(ref _default, () => new TraceLogger()); }
        }

        public void WriteTrace(string source, string message)
        {
            WriteLogToFile(new TraceLogMessage(source, message));
        }

        /// <summary>
        /// Sends the current trace file, or else the next file left from an earlier run.
        /// </summary>
        public void SendLogToServer()
        {
            SendPrimaryLogFileToServer();
        }

        public void DeleteTraceLogFile(bool isErroneous)
        {
            DeleteLogFile(isErroneous);
        }

        protected override void SendLogDataToServer(string logData)
        {
            LogNetCommand.SendLogToServer(LoggerLogType, logData);
        }
    }
}
