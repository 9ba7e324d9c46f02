namespace BRIRENEX.Common.Logging
{
    /// <summary>
    /// When a remote file logger sends its file to the server.
    /// </summary>
    public enum FileSendTriggerType
    {
        MaxFileSize
    }
}
