using System;
using System.Globalization;
using BRIRENEX.Common.Logger.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.CommonBase.Logger
{
    /// <summary>
    /// The game's logging calls. Lines are tagged with their operation type and go through
    /// BaseLogHelper to the console and/or the log files; analytics events and critical client
    /// errors are also sent to the server.
    /// </summary>
    public static class LogHelper
    {
        public static void Log(LogOperationType operationType, string message, LogTarget target = LogTarget.Console)
        {
            BaseLogHelper.Log(operationType.ToString(), message, target);
        }

        public static void LogError(LogOperationType operationType, string message, LogTarget target = LogTarget.Console)
        {
            BaseLogHelper.LogError(operationType.ToString(), message, target);
        }

        public static void LogException(LogOperationType operationType, string message, Exception exception, LogTarget target = LogTarget.Console)
        {
            BaseLogHelper.LogException(operationType.ToString(), message, exception, target);
        }

        /// <summary>
        /// Sends a Mixpanel event: the event's number first, then the event's data.
        /// </summary>
        public static void LogMixPanelEvent(MixPanelEvent mixPanelEvent, string data2 = "", string data3 = "", string data4 = "", string data5 = "")
        {
            Log(LogOperationType.Trace, string.Format("Mixpanel event {0}", mixPanelEvent));
            MixpanelEventNetCommand.SendMixpanelEvent(((int)mixPanelEvent).ToString(CultureInfo.InvariantCulture), data2, data3, data4, data5);
        }

        /// <summary>
        /// Logs the error to the console and the error file, and reports it to the server.
        /// </summary>
        public static void LogCriticalClientError(string type, string errorMsg, string extraInfo)
        {
            BaseLogHelper.LogError(type, string.Format("{0} {1}", errorMsg, extraInfo), LogTarget.Console | LogTarget.File);
            CriticalClientEventNetCommand.SendCriticalClientEvent(type, errorMsg, extraInfo);
        }
    }
}
