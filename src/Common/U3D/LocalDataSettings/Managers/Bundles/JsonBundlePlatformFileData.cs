/*
 * Holds one downloadable file of a bundle as listed in the JSON manifest, plus runtime fields the
 * serializer ignores: download state, the loaded AssetBundle and progress. StartDownlaod picks a
 * resolution suffix and checksum, builds the file URL and attaches a BundleDownloader to the given
 * GameObject, passing GetBundle and GetProgress as its callbacks. The downloader reports back
 * through those two methods, which update BundleState, Bundle and Progress for the owning
 * JsonBundleData to read. Once Bundle is set, Contains, Load, LoadAll and LoadAsync read assets
 * from it.
 */
using System.Globalization;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Serialization.Json;
using UnityEngine;

namespace  cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles
{
    [JsonDataContract]
    public class JsonBundlePlatformFileData
    {
        [JsonDataMember(Name = "fileName")]
        public string FileName { get; set; }

        [JsonDataMember(Name = "fileType")]
        public string FileType { get; set; }

        [JsonDataMember(Name = "fileHDChecksum")]
        public string FileHDChecksum { get; set; }

        [JsonDataMember(Name = "fileSDChecksum")]
        public string FileSDChecksum { get; set; }

        [JsonDataMember(Name = "fileSuperHDChecksum")]
        public string FileSuperHDChecksum { get; set; }

        /// <summary>
        /// Set to Starting by StartDownlaod and to Unknown by StopDownlaod; otherwise it holds
        /// whatever state the downloader last reported through GetBundle.
        /// </summary>
        [JsonDataMemberIgnore]
        public BundleDownloader.State BundleState;

        [JsonDataMemberIgnore]
        public AssetBundle Bundle;

        [JsonDataMemberIgnore]
        public float Progress;
        /// <summary>
        /// Given to StartDownlaod and invoked by GetBundle each time the download ends in Complete
        /// or Error.
        /// </summary>
        private System.Action _downloadRepeatCallback;
        private BundleDownloader _downloader;

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("fileName: " + FileName);
            builder.AppendLine("fileType: " + FileType);
            builder.AppendLine("fileHDChecksum: " + FileHDChecksum);
            builder.AppendLine("fileSDChecksum: " + FileSDChecksum);
            builder.AppendLine("fileSuperHDChecksum: " + FileSuperHDChecksum);

            return builder.ToString();
        }

        /// <summary>
        /// Load, LoadAll and LoadAsync use Bundle without checking it, so JsonBundleData calls
        /// Contains first and reaches them only when a bundle is loaded.
        /// </summary>
        public bool Contains(string name)
        {
            if (Bundle != null)
            {
                return Bundle.Contains(name);
            }
           
            LogHelper.LogError(LogOperationType.Bundles, "Bundle is null (at: Contains)",LogTarget.Console | LogTarget.File);
            return false;
        }

        public T Load<T>(string name) where T : Object
        {
            // This is a direct cast, so an asset of a different type throws InvalidCastException
            // instead of giving null.
            T go = (T)Bundle.Load(name);
            return go;
        }

        public T[] LoadAll<T>(string astName) where T : UnityEngine.Object
        {
               // astName is not used: every asset of type T in the bundle is loaded, and each one
               // is cast to T.
               T[] arrayOfAssets = System.Array.ConvertAll<Object, T>(Bundle.LoadAll(typeof(T)), asset => (T)asset);

            return arrayOfAssets;

        }

        public void LoadAsync<T>(string astName, System.Action<T> callback, GameObject go) where T : Object
        {
            // Each call adds a new AssetBundleLoader component to go and hands it the bundle, name
            // and callback.
            AssetBundleLoader abLoader = go.AddComponent<AssetBundleLoader>();
            abLoader.LoadAssetAsync(Bundle, astName, callback);
        }

        public void StartDownlaod(GameObject go, string urlPart, int version, System.Action downloadRepeatCallback)
        {
            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            BundleState = BundleDownloader.State.Starting;
            _downloadRepeatCallback = downloadRepeatCallback;

           var platform = configurationManager.RuntimePlatform;

            // Sfx files keep this empty suffix, so their URL has no resolution part.
            string sufix = string.Empty;
            string fileHashingKey = string.Empty;

            // Non-Sfx files get a resolution suffix and a matching checksum: SD and Unknown map to
            // _SD with FileSDChecksum, while HD and SuperHD both map to _HD with FileHDChecksum,
            // so FileSuperHDChecksum is not read here.
            if (FileType != "Sfx")
            {
                LogHelper.Log(LogOperationType.Bundles, "Checking resolution for " + platform, LogTarget.Console);
                IResolutionHelper helper = IocManager.Default.Resolve<IResolutionHelper>();
                SupportedResolution resolution = helper.GetResolutionType();
                switch (resolution)
                {
                    case SupportedResolution.SD:
                        sufix = "_SD";
                        LogHelper.Log(LogOperationType.Bundles, "Resolution SD", LogTarget.Console);
                        fileHashingKey = FileSDChecksum;
                        break;
                    case SupportedResolution.HD:
                        sufix = "_HD";
                        LogHelper.Log(LogOperationType.Bundles, "Resolution HD", LogTarget.Console);
                        fileHashingKey = FileHDChecksum;
                        break;
                    case SupportedResolution.SuperHD:
                        sufix = "_HD";
                        LogHelper.Log(LogOperationType.Bundles, "Resolution SuperHD", LogTarget.Console );
                        fileHashingKey = FileHDChecksum;
                        break;
                    case SupportedResolution.Unknown:
                        sufix = "_SD";
                        LogHelper.Log(LogOperationType.Bundles, "Resolution is Unknown. getting SD by default", LogTarget.Console);
                        fileHashingKey = FileSDChecksum;
                        break;
                }  
            }
            else if (FileType == "Sfx")
            {
                
                fileHashingKey = FileSDChecksum;     
            }
            // Example: urlPart "base/v_3/", FileName "Reels", FileType "Art", suffix "_HD" and
            // version 3 give "base/v_3/Reels_Art_HD_P_3.unity3d" for a platform that prints as P;
            // the invariant culture keeps the version digits plain.
            string url = string.Format("{0}{1}_{2}{3}_{4}_{5}.unity3d", urlPart, FileName, FileType, sufix, platform, version.ToString(CultureInfo.InvariantCulture));
            // A new BundleDownloader component is added on every call, and _downloader keeps only
            // the latest one for StopDownlaod.
            _downloader = go.AddComponent<BundleDownloader>();
            uint passedChecksum;
            // The checksum string is parsed as an unsigned integer; if parsing fails,
            // passedChecksum is 0.
            uint.TryParse(fileHashingKey, out passedChecksum);
            // Only FileType "Scene" is downloaded as a scene bundle. Every other type is
            // downloaded as an asset bundle.
            _downloader.StartBundleDownload(url,
                                             version,
                                             passedChecksum,
                                             FileName,
                                             FileType == "Scene" ? BundleDownloader.BundleType.SceneBundle : BundleDownloader.BundleType.AssetBundle,
                                             GetBundle,
                                             GetProgress);
        }

        /// <summary>
        /// Both branches reset BundleState to Unknown, so a later StartDownload treats the file as
        /// unfinished and fetches it again.
        /// </summary>
        public void StopDownlaod(bool unloadBundle)
        {
            if (_downloader != null)
            {
                BundleState = BundleDownloader.State.Unknown;
                _downloader.ClearDownload(unloadBundle);
            }
            else
            {
                LogHelper.Log(LogOperationType.Bundles, "WARNING! - trying to remove a non-existing bundle...", LogTarget.Console);
                BundleState = BundleDownloader.State.Unknown;
            }
        }

        public void GetBundle(AssetBundle bundle, BundleDownloader.State state)
        {
            Bundle = bundle;
            BundleState = state;

            // Intermediate states only update the fields; the repeat callback fires on the two end
            // states, Complete and Error.
            if (state == BundleDownloader.State.Complete || state == BundleDownloader.State.Error)
            {
                if (_downloadRepeatCallback != null)
                {
                    _downloadRepeatCallback();
                }
            }
        }

        /// <summary>
        /// Stored for JsonBundleData.GetTotalProgress, which averages it across the files.
        /// </summary>
        public void GetProgress(float progress)
        {
            Progress = progress;
        }
    }
}
