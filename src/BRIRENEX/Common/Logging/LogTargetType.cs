namespace BRIRENEX.Common.Logging
{
    /// <summary>
    /// Where a logger writes.
    /// </summary>
    public enum LogTargetType
    {
        File
    }
}
