namespace BRIRENEX.Common.Logger.Interfaces
{
    /// <summary>
    /// A logger that writes to a file in the local folder.
    /// </summary>
    public interface IBaseLogger
    {
        string LocalFolderPath { get; set; }

        string LogFilePath { get; set; }

        /// <summary>
        /// The whole log file, read at once.
        /// </summary>
        string GetLogFileDataTest();
    }
}
