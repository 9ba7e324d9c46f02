using System.IO;
using BRIRENEX.Common.Logger.Interfaces;
using UnityEngine;

namespace BRIRENEX.Common.Essentials
{
    /// <summary>
    /// Local folders on the Unity player's storage: LocalFolder is the persistent data path, the
    /// cache folder is the temporary cache path. Both are created when missing.
    /// </summary>
    public class LocalFolders : ILocalFolders
    {
        #region Constructors

        public LocalFolders()
        {
            LocalFolder = Application.persistentDataPath;
            CacheFolder = Application.temporaryCachePath;

            Directory.CreateDirectory(LocalFolder);
            Directory.CreateDirectory(CacheFolder);
        }

        #endregion

        #region ILocalFolders Members

        public string LocalFolder { get; private set; }

        public string CacheFolder { get; private set; }

        /// <summary>
        /// Reads the drive of LocalFolder each time it is called.
        /// </summary>
        public long GetAvailableFreeSpace()
        {
            var drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(LocalFolder)));
            return drive.AvailableFreeSpace;
        }

        public void DeleteCacheFolder()
        {
            var cacheFolder = new DirectoryInfo(CacheFolder);
            if (!cacheFolder.Exists)
            {
                return;
            }

            foreach (var file in cacheFolder.GetFiles())
            {
                file.Delete();
            }

            foreach (var folder in cacheFolder.GetDirectories())
            {
                folder.Delete(true);
            }
        }

        #endregion
    }
}
