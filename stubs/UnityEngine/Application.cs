// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The running application: an Android device here. Levels are built by PlayerLoop.SceneLoader on the next frame;
    /// the device's folders live under PlayerLoop.DataFolder.
    /// </summary>
    public static class Application
    {
        internal static string s_LoadedLevelName = string.Empty;
        private static int s_TargetFrameRate = -1;

        /// <summary>Raised for every Debug message.</summary>
        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isWebPlayer
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static string unityVersion
        {
            get { return "4.6.9f1"; }
        }

        /// <summary>The package name, taken from the game's root namespace.</summary>
        public static string bundleIdentifier
        {
            get { return "cyreno.slotsclub"; }
        }

        public static string absoluteURL
        {
            get { return string.Empty; }
        }

        /// <summary>The game's Assets folder (the parent of the Resources folder).</summary>
        public static string dataPath
        {
            get { return Path.GetDirectoryName(PlayerLoop.ResourcesFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)); }
        }

        public static string persistentDataPath
        {
            get { return Folder("files"); }
        }

        public static string temporaryCachePath
        {
            get { return Folder("cache"); }
        }

        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set { s_TargetFrameRate = value; }
        }

        public static bool runInBackground { get; set; }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static NetworkReachability internetReachability
        {
            get { return PlayerLoop.InternetReachability; }
        }

        /// <summary>The name of the last level loaded (not counting additive loads).</summary>
        public static string loadedLevelName
        {
            get { return s_LoadedLevelName; }
        }

        #region Levels

        public static void LoadLevel(string name)
        {
            PlayerLoop.QueueLoad(name, false, null);
        }

        public static void LoadLevelAdditive(string name)
        {
            PlayerLoop.QueueLoad(name, true, null);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation operation = new AsyncOperation();
            PlayerLoop.QueueLoad(levelName, false, operation);
            return operation;
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            AsyncOperation operation = new AsyncOperation();
            PlayerLoop.QueueLoad(levelName, true, operation);
            return operation;
        }

        #endregion

        /// <summary>There is no browser here: the address is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>Asks the player to stop (PlayerLoop.QuitRequested).</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerLoop.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }

        private static string Folder(string name)
        {
            string path = Path.Combine(PlayerLoop.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
