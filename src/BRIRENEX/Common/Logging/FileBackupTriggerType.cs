namespace BRIRENEX.Common.Logging
{
    /// <summary>
    /// When a file logger starts a new file and keeps the full one as a backup.
    /// </summary>
    public enum FileBackupTriggerType
    {
        MaxFileSize
    }
}
