// Stand-in for the Unity engine: Unity is not on these machines.
using System;

namespace UnityEngine
{
    /// <summary>Logging to the console: messages to standard output, warnings and errors to standard error.</summary>
    public static class Debug
    {
        private static readonly object s_Lock = new object();


        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }



        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }


        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }



        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }


        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message);
            }
        }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string stackTrace = string.Empty;
            Exception exception = message as Exception;
            if (exception != null)
            {
                text = exception.GetType().Name + ": " + exception.Message;
                stackTrace = exception.StackTrace ?? string.Empty;
            }
            lock (s_Lock)
            {
                switch (type)
                {
                    case LogType.Log:
                        Console.Out.WriteLine(text);
                        break;
                    case LogType.Warning:
                        Console.Error.WriteLine("Warning: " + text);
                        break;
                    case LogType.Exception:
                        Console.Error.WriteLine("Exception: " + text + Environment.NewLine + stackTrace);
                        break;
                    default:
                        Console.Error.WriteLine("Error: " + text);
                        break;
                }
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
