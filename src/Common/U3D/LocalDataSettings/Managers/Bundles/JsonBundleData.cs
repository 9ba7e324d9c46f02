/*
 * Describes one versioned bundle made of several files and drives those files as a group.
 * StartDownload builds a URL prefix and passes it to each unfinished file, and each file runs its
 * own BundleDownloader; GetState and GetTotalProgress then combine the files' states and progress
 * into one answer. Once files hold a loaded AssetBundle, Load, LoadAll and LoadAsync find a file
 * whose bundle contains the asset name and hand the call to it. Every method except ToString
 * iterates Files without a null check, so Files must be set first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Serialization.Json;
using UnityEngine;

namespace  cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles
{
    [JsonDataContract]
    public class JsonBundleData
    {
        public JsonBundleData()
        {
        }
        /// <summary>
        /// Starts with an empty Files list, while the parameterless constructor leaves Files null
        /// until it is assigned.
        /// </summary>
        public JsonBundleData(int id, string name, int version)
        {
            Id = id;
            Name = name;
            Version = version;
            Files = new List<JsonBundlePlatformFileData>();
        }

        [JsonDataMember(Name = "local")]
        public bool Local { get; set; }

        [JsonDataMember(Name = "id")]
        public int Id { get; set; }

        [JsonDataMember(Name = "name")]
        public string Name { get; set; }

        [JsonDataMember(Name = "version")]
        public int Version { get; set; }

        [JsonDataMember(Name = "files")]
        public List<JsonBundlePlatformFileData> Files { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("\nid: " + Id);
            builder.AppendLine("name: " + Name);
            builder.AppendLine("version: " + Version);

            if (Files != null)
            {
                foreach (JsonBundlePlatformFileData jsonBundlePlatformFileData in Files)
                {
                    if (jsonBundlePlatformFileData != null)
                    {
                        builder.Append(jsonBundlePlatformFileData.ToString());
                    }
                }
            }

            return builder.ToString();
        }

        public void StartDownload(GameObject go, string urlPart, Action downloadRepeatCallback, bool local)
        {
            // Example: urlPart "bundles/" and Version 3 give "bundles/v_3/"; with local set,
            // urlPart is used unchanged and no version folder is added.
            string urlPostfix = String.Format("{0}v_{1}/", urlPart, Version);
            if (local)
            {
                urlPostfix = urlPart;
            }

            foreach (var file in Files)
            {
                // Files already Complete are not fetched again, so a repeat call restarts only the
                // files that still need it.
                if (file.BundleState != BundleDownloader.State.Complete)
                {
                    file.StartDownlaod(go, urlPostfix, Version, downloadRepeatCallback);
                }
            }
        }

        public void StopDownload(bool unloadBundle)
        {
            foreach (var file in Files)
            {
                // Complete files keep their downloader and bundle; only unfinished ones are
                // stopped and reset to Unknown.
                if (file.BundleState != BundleDownloader.State.Complete)
                {
                    file.StopDownlaod(unloadBundle);
                }
            }
        }

        /// <summary>
        /// Complete only when every file is Complete; otherwise the first file that is not Complete
        /// decides, so files [Complete, Error, Starting] give Error. An empty Files list gives
        /// Unknown.
        /// </summary>
        public BundleDownloader.State GetState()
        {
            var state = BundleDownloader.State.Unknown;

            foreach (var file in Files)
            {
                var bundleState = file.BundleState;
                switch (bundleState)
                {
                    case BundleDownloader.State.Complete:
                        state = BundleDownloader.State.Complete;
                        break;
                    default:
                        return file.BundleState;
                }
            }

            return state;
        }

        public float GetTotalProgress()
        {
            // Averages per-file progress, so 1.0 and 0.5 over two files give 0.75; with no files
            // this is 0f / 0, which is NaN.
            var filesNumber = Files.Count;
            float progress = 0.0f;
            foreach (var file in Files)
            {
                progress += file.Progress;
            }

            return progress / filesNumber;
        }

        /// <summary>
        /// Uses the first file whose bundle contains the name and returns null when none does; a
        /// file with no loaded bundle answers false to Contains and logs an error.
        /// </summary>
        public T Load<T>(string astName) where T : UnityEngine.Object
        {
            foreach (var file in Files)
            {
                if(file.Contains(astName))
                {
                    var newGo = file.Load<T>(astName);
                    return newGo;
                }
            }

            return null;
        }

        /// <summary>
        /// Like Load, this picks the first matching file, but that file returns every asset of type
        /// T in its bundle.
        /// </summary>
        public T[] LoadAll<T>(string astName) where T : UnityEngine.Object
        {
            
            foreach (var file in Files)
            {
                if(file.Contains(astName))
                {
                    var newGo = file.LoadAll<T>(astName);
   
                    return newGo;
                }
            }
  
            return null;
        }

        /// <summary>
        /// Loads async an object of type T
        /// </summary>
        /// <param name="astName">The name of the asset</param>
        /// <param name="callback">The call back</param>
        /// <param name="go">The game object that the loader will be added to</param>
        public void LoadAsync<T>(string astName, Action<T> callback, GameObject go) where T : UnityEngine.Object
        {
            // There is no early return here: every file whose bundle contains the name gets its
            // own loader started on go, and nothing is started if none matches.
            foreach (var file in Files)
            {
                if(file.Contains(astName))
                {
                    file.LoadAsync(astName, callback, go);
                }
            }
        }
    }

}
