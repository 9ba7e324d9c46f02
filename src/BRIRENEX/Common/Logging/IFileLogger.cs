namespace BRIRENEX.Common.Logging
{
    /// <summary>
    /// A logger that keeps its entries in a file.
    /// </summary>
    public interface IFileLogger
    {
        string FileName { get; }

        string DirectoryPath { get; }

        long MaxFileSize { get; }

        FileBackupTriggerType BackupTrigger { get; }

        void SaveToFile();

        void LoadFromFile();
    }
}
