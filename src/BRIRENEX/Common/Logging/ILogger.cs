namespace BRIRENEX.Common.Logging
{
    /// <summary>
    /// A logger's settings: where it writes and how entries are time-stamped.
    /// </summary>
    public interface ILogger
    {
        LogTargetType TargetType { get; }

        bool IsAutoTimeStamp { get; }

        string TimeStampFormat { get; }
    }
}
