using System;
using UnityEngine;

namespace BRIRENEX.Common.Logger.Base
{
    /// <summary>
    /// Writes log lines to the Unity console and to the log files: traces to the trace file,
    /// errors and exceptions to the error file. Logging never throws: when a file cannot be
    /// written (for example before the local folders are registered) the console says so.
    /// </summary>
    public static class BaseLogHelper
    {
        private const string BillingSource = "Billing";

        /// <summary>
        /// Traces reach the trace file only in debug mode (set from the app config); the console
        /// and the error file get their lines either way.
        /// </summary>
        public static bool IsDebugMode { get; set; }

        public static void Log(string source, string message, LogTarget target)
        {
            if (IsTargeted(target, LogTarget.Console))
            {
                Debug.Log(Format(source, message));
            }

            if (IsTargeted(target, LogTarget.File) && IsDebugMode)
            {
                WriteToFile(() => TraceLogger.Default.WriteTrace(source, message));
            }
        }

        public static void LogError(string source, string error, LogTarget target)
        {
            if (IsTargeted(target, LogTarget.Console))
            {
                Debug.LogError(Format(source, error));
            }

            if (IsTargeted(target, LogTarget.File))
            {
                WriteToFile(() => ErrorLogger.Default.WriteError(source, error, null));
            }
        }

        public static void LogException(string source, string message, Exception exception, LogTarget target)
        {
            if (IsTargeted(target, LogTarget.Console))
            {
                Debug.LogError(string.Format("{0}\n{1}", Format(source, message), exception));
            }

            if (IsTargeted(target, LogTarget.File))
            {
                WriteToFile(() => ErrorLogger.Default.WriteError(source, message, exception));
            }
        }

        public static void LogBillingTrace(string message)
        {
            Log(BillingSource, message, LogTarget.Console | LogTarget.File);
        }

        public static void LogBillingException(string message, Exception exception)
        {
            LogException(BillingSource, message, exception, LogTarget.Console | LogTarget.File);
        }

        #region Private methods

        private static bool IsTargeted(LogTarget target, LogTarget flag)
        {
            return (target & flag) == flag;
        }

        private static string Format(string source, string message)
        {
            return string.Format("[{0}] {1}", source, message);
        }

        private static void WriteToFile(Action write)
        {
            try
            {
                write();
            }
            catch (Exception e)
            {
                Debug.LogWarning(string.Format("BaseLogHelper: the log file could not be written: {0}", e.Message));
            }
        }

        #endregion
    }
}
