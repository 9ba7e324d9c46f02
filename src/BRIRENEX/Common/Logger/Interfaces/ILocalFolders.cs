namespace BRIRENEX.Common.Logger.Interfaces
{
    /// <summary>
    /// The device folders the client writes to: log files go to LocalFolder, downloaded content
    /// to the cache folder.
    /// </summary>
    public interface ILocalFolders
    {
        /// <summary>
        /// Full path of an existing folder for the client's own files.
        /// </summary>
        string LocalFolder { get; }

        /// <summary>
        /// Free bytes on the drive that holds LocalFolder.
        /// </summary>
        long GetAvailableFreeSpace();

        /// <summary>
        /// Removes everything in the cache folder. The folder itself is left in place.
        /// </summary>
        void DeleteCacheFolder();
    }
}
