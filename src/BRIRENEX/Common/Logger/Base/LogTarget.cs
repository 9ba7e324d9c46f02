using System;

namespace BRIRENEX.Common.Logger.Base
{
    /// <summary>
    /// Where a log line goes: the Unity console, the log file, or both (Console | File).
    /// </summary>
    [Flags]
    public enum LogTarget
    {
        Console = 1,
        File = 2
    }
}
