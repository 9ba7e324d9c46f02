namespace BRIRENEX.Common.Logging
{
    /// <summary>
    /// Which log a file or an upload belongs to. Uploads send the numeric value.
    /// </summary>
    public enum LogSourceType
    {
        Trace = 0,
        Error = 1,
        SysInfo = 2
    }
}
