/*
 * Manages downloading, tracking and loading of asset bundles for scene transitions, as a
 * MonoBehaviour registered in the IoC container as IBundleManager. Transition messages arrive
 * through the messenger and reach InternalTransit. When the bundle list is not loaded yet, it
 * requests the list from the server first; StoreJson stores the reply and republishes the held
 * transition so it comes back through the same path. CreateTransition then either publishes a
 * GameTransitionPayload directly or starts a bundle download, whose progress Update polls each
 * frame, restarting it on stalls and publishing the transition once the bundle completes.
 * Downloads share _requestId, the stall counters and IsRequestReceived, and each start is gated by
 * a free-space check that can clean the cache and show a dialog. Bundles flagged Local are read
 * from files under the application's data folder when present, and those files are deleted once
 * loading completes.
 */
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Data;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Logger.Interfaces;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles
{
    /// <summary>
    /// Must exist before any transition message is published, since Awake subscribes the handlers
    /// and reads UseBundles from configuration.
    /// </summary>
    public class BundleManager : MonoBehaviour, IBundleManager
    {
        // members/properties //////////////////////////////////////////////
        public IDictionary<int, JsonBundleData> BundlesList = new Dictionary<int, JsonBundleData>();
        /// <summary>
        /// Test server address plus the platform folder, rebuilt by each InitBundleManager call;
        /// used as _baseUrl when UseTestBundles is set.
        /// </summary>
        public string ConfigTestFileAddress { get; set; }
        /// <summary>
        /// Copied from configuration in Awake; when false, GetAsset and GetAssets return null and
        /// transitions are published without downloading.
        /// </summary>
        public bool UseBundles { get; set; }
        public bool UseTestBundles { get; set; }
        /// <summary>
        /// Gates the per-frame polling in Update; only StartDownloadSingle sets it true, for
        /// downloads that should trigger a transition, and completion, error, timeout and the error
        /// dialogs clear it.
        /// </summary>
        public bool IsRequestReceived { get; private set; } //set also to false after user-request to stop download

        /// <summary>
        /// Compared with a strict greater-than in Update, so a stalled download is restarted four
        /// times and abandoned on the fifth timeout.
        /// </summary>
        private const int MaxRetries = 3;

        private string _baseLocalUrl;
        /// <summary>
        /// Remote or test root ending in the platform/version folder, e.g.
        /// "&lt;root&gt;Android/1.5/"; GenerateBundleUrl appends "id_name/" per bundle.
        /// </summary>
        private string _baseUrl;
        /// <summary>
        /// Position in _jsonData.Bundles of the bundle that StartDownlodAll handles next; advanced
        /// by DownloadRepeat.
        /// </summary>
        private int _downloadQueueIndex;
        /// <summary>
        /// Set by StopAllButOne to end the StartDownlodAll chain; this class never sets it back to
        /// false.
        /// </summary>
        private bool _downloadQueueStop;
        /// <summary>
        /// False until OnFreeSpaceCheck finishes its first check; CheckForFreeSpace uses it to
        /// choose the Quit dialog and the cache-folder deletion for that first check.
        /// </summary>
        private bool _isFirstCheckForFreeSpaceDone;
        private bool _isInitialized;
        /// <summary>
        /// Bundle list set by StoreJson; the index lookup and the path builders read it, so they
        /// must not run before it arrives.
        /// </summary>
        private JsonAllBundlesData _jsonData;
        /// <summary>
        /// Kept so OnMinimumSpaceExecution can tell its own dialog's result from other dialogs by
        /// reference.
        /// </summary>
        private ErrorOpenDialogPayload _minimumSpaceDialogPayload;
        /// <summary>
        /// Highest progress seen for the current request; a frame only counts as progress when the
        /// total exceeds it.
        /// </summary>
        private float _oldProgress;
        /// <summary>
        /// Server id of the bundle that Update polls; overwritten by every StartDownloadSingle
        /// call.
        /// </summary>
        private int _requestId;
        /// <summary>
        /// Target state recorded by CreateTransition and published in the transition once the
        /// polled bundle completes.
        /// </summary>
        private GameState _requestState;
        private int _retryCount;
        /// <summary>
        /// Seconds without progress before Update treats the download as stalled; as a public field
        /// Unity also exposes it in the inspector.
        /// </summary>
        public float TimeOut = 11f;
        /// <summary>
        /// Seconds since the last progress increase, accumulated from Time.deltaTime.
        /// </summary>
        private float _time;
        /// <summary>
        /// Transition that triggered initialization, held until the bundle list arrives so
        /// StoreJson can republish it; the retry dialog passes it back into InitBundleManager.
        /// </summary>
        private BaseSceneTransitionPayload _originalTransitionPayload;
        /// <summary>
        /// Matched by reference in OnRetryJsonExecution so only this dialog's result triggers the
        /// retry.
        /// </summary>
        private ErrorOpenDialogPayload _retryJsonDialogPayload;

        // methods /////////////////////////////////////////////////////////
        public T GetAsset<T>(int id, string astName) where T : UnityEngine.Object
        {
            // With bundles disabled every lookup returns null without any error dialog.
            if (!UseBundles)
            {
                return null;
            }

            // BundlesList is keyed by server id, so id must be the one that was passed to
            // DownloadBundleContent.
            if (BundlesList.ContainsKey(id))
            {
                T asset = BundlesList[id].Load<T>(astName);
                return asset;
            }

            // An unknown id ends the current flow: polling stops, the loader is hidden and error
            // dialog 5006 is shown before null is returned.
            LogHelper.LogError(LogOperationType.Bundles, string.Format("bundle at index {0} could not be found when trying to get {1}", _requestId, astName));
            IsRequestReceived = false;
            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
            messenger.Publish(new ShowLoaderPayload(LoaderType.All, false, true, 0));
            messenger.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong", "(5006)", "Don’t worry, please try back later.", "OK", false));
            
            return null;
        }

        public T[] GetAssets<T>(int id, string astName) where T : UnityEngine.Object
        {
            if (!UseBundles)
            {
                return null;
            }

            // There is no key check here, so id must already be in BundlesList or the dictionary
            // indexer throws KeyNotFoundException.
            var asset = BundlesList[id].LoadAll<T>(astName);
            return asset;
        }

        public void GetAssetAsync<T>(int id, string astName, Action<T> callback) where T : UnityEngine.Object
        {
            // Loading is delegated to the bundle entry, which is given this GameObject to run on;
            // UseBundles is not checked and id must already be in BundlesList.
            BundlesList[id].LoadAsync(astName, callback, gameObject);
        }

        public void StopCurrentDownload(bool isToUnloadBundle)
        {
            // A completed bundle is left alone and IsRequestReceived keeps its value; _requestId
            // must already be a key in BundlesList.
            if (BundlesList[_requestId].GetState() == BundleDownloader.State.Complete)
            {
                return;
            }

            // Polling stops first so Update does not report the stopped download as stalled or
            // failed.
            IsRequestReceived = false;
            BundlesList[_requestId].StopDownload(isToUnloadBundle);
        }

        // mono-behaviour //////////////////////////////////////////////////

        protected void Awake()
        {
            Subscribe();
            // Makes this instance resolvable as IBundleManager until OnDestroy unregisters it.
            IocManager.Default.Register<IBundleManager>(this);

            // The flags are read only here; InitBundleManager, InternalTransit and
            // CreateTransition depend on them, so configuration must be resolvable when this
            // component wakes.
            var configManager = IocManager.Default.Resolve<IConfigurationManager>();
            UseBundles = configManager.ConfigurationData.AppConfigParameters.UseBundles;
            UseTestBundles = configManager.ConfigurationData.AppConfigParameters.UseTestBundles;
        }

        protected void Update()
        {
            // Only downloads started with isTransitAfterDone are polled; queue downloads from
            // StartDownlodAll run without this loop.
            if (!IsRequestReceived)
            {
                return;
            }

            var total = 0.0f;
            var state = BundleDownloader.State.Unknown;
            // A missing entry leaves total 0 and state Unknown, so after the error dialog the rest
            // of this frame still runs with those values and changes nothing further.
            if (BundlesList.ContainsKey(_requestId))
            {
                total = BundlesList[_requestId].GetTotalProgress();
                state = BundlesList[_requestId].GetState();
              
                LogHelper.Log(LogOperationType.Bundles, string.Format("the state of {0} is {1}", _requestId, state), LogTarget.Console);
            }
            else
            {
                LogHelper.LogError(LogOperationType.Bundles, string.Format("bundle at index {0} does not exist", _requestId));

                IsRequestReceived = false;
                IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
                messenger.Publish(new ShowLoaderPayload(LoaderType.All, false, true, 0));
                messenger.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong", "(5001)", "Don’t worry, please try back later.", "OK", false));
            }

            // Any rise in progress resets the stall timer and forwards the total to the loader;
            // e.g. 0.40 after 0.35 publishes 0.40 and sets _time to 0.
            if (total > _oldProgress)
            {
                _oldProgress = total;
                _time = 0;

                Singleton<IMessenger, Messenger>.Default.Publish(new UpdateLoaderProgressPayload(total, ProgressSource.Bundle));
            }
            else
            {
                // A stall means TimeOut seconds with no rise; with TimeOut 11 at 60 frames per
                // second that is about 660 frames without progress.
                if (_time >= TimeOut)
                {
                    // _retryCount runs 1 to 4 through the restarts, and the next timeout after the
                    // fourth gives up with dialog 5002.
                    if (_retryCount > MaxRetries)
                    {
                        IsRequestReceived = false;
                        LogHelper.LogError(LogOperationType.Bundles, string.Format("The bundle machineId: {0} has timed out (over {1} seconds) with progress of {2} (state check) after retrying {3} times", _requestId, TimeOut, total, _retryCount));

                        IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
                        messenger.Publish(new ShowLoaderPayload(LoaderType.All, false, true, 0));
                        messenger.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong", "(5002)", "Don’t worry, please try back later.", "OK", false));

                    }
                    else
                    {

                        _retryCount++;
                        _time = 0;
                        LogHelper.LogError(LogOperationType.Bundles, string.Format("The bundle machineId: {0} has timed out (over {1} seconds) with progress of {2} (state check), retrying... ({3})", _requestId, TimeOut, total, _retryCount));
                        // Stopping with unload comes before the restart because
                        // DownloadBundleContent returns early while the entry is Starting,
                        // Downloading or Complete; no callback is passed, so the restart does not
                        // advance the download queue.
                        StopBundleContent(_requestId, true);
                        DownloadBundleContent(_requestId, null);
                        
                    }
                }

                // The state is only checked on frames where progress did not rise, so completion
                // and error are handled on a later frame without a progress increase.
                switch (state)
                {
                    case BundleDownloader.State.Complete:
                        // The transition carries the state recorded by CreateTransition and the
                        // polled id, with a progress-bar loader and a fade.
                        var transitionPayload = new GameTransitionPayload(_requestState, _requestId, -1, LoaderType.ProgressBar, isWithFade: true);
                        Singleton<IMessenger, Messenger>.Default.Publish(transitionPayload);
                        IsRequestReceived = false;

                        //delete all files if local
                        if (BundlesList[_requestId].Local)
                        {
                            // Once the bundle is loaded its source files on disk are removed; the
                            // path list is built from the bundle's position in the list, not from
                            // its server id.
                            LogHelper.Log(LogOperationType.Bundles, "The local bundle with id " + _requestId + " was completed, removing local files", LogTarget.Console | LogTarget.File);

                            var paths = GetLocalFilesPath(GetBundleIndexFromServerId(_requestId));
                            foreach (string path in paths)
                            {
                                if (File.Exists(path))
                                {
                                    File.Delete(path);
                                }
                            }
                        }
                        break;
                    // Error gets dialog 5001, the same code as a missing bundle entry.
                    case BundleDownloader.State.Error:
                        IsRequestReceived = false;
                        IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
                        messenger.Publish(new ShowLoaderPayload(LoaderType.All, false, true, 0));
                        messenger.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong", "(5001)", "Don’t worry, please try back later.", "OK", false));
                        break;
                }
            }

            // Time accumulates on every polled frame, including the one that reset it, so after a
            // progress frame _time already holds that frame's delta.
            _time += Time.deltaTime;
        }

        // event handlers //////////////////////////////////////////////////
        public void Subscribe()
        {
            // The bundle-list reply and the five transition requests all enter the class through
            // these handlers.
            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
            messenger.Subscribe<InitalFreeSpaceCheckPayload>(OnFreeSpaceCheck);
            messenger.Subscribe<JsonAllBundlesData>(StoreJson);
            messenger.Subscribe<TransitionToLoginPayload>(TransitRequestLogin);
            messenger.Subscribe<TransitionToLobbyPayload>(TransitRequestLobby);
            messenger.Subscribe<TransitionToSlotPayload>(TransitRequestSlot);
            messenger.Subscribe<TransitionToBonusLevelPayload>(TransitRequestBonusLevel);
            messenger.Subscribe<TransitionBackPayload>(TransitRequestBack);
        }

        private void OnFreeSpaceCheck(InitalFreeSpaceCheckPayload initalFreeSpaceCheckPayload)
        {
            // The flag is set only after the check, so this first check still takes the initial
            // path in CheckForFreeSpace: cache-folder deletion and the Quit dialog.
            bool freeSpaceResult = CheckForFreeSpace();
            _isFirstCheckForFreeSpaceDone = true;
            Singleton<IMessenger, Messenger>.Default.Publish(new FreeSpaceResultPayload(freeSpaceResult));
        }

        // operations //////////////////////////////////////////////////////

        public void InitBundleManager(BaseSceneTransitionPayload originalTransitionPayload)
        {
            LogHelper.Log(LogOperationType.Bundles, "Initializing BundleManager", LogTarget.Console);

            // Held for StoreJson; the retry after a failed list request passes this same payload
            // back in.
            _originalTransitionPayload = originalTransitionPayload;
            IConfigurationManager configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            ILocalFolders localFolders = IocManager.Default.Resolve<ILocalFolders>();

            var clientVersionFloat = configurationManager.ConfigurationData.AppConfigParameters.ClientVersion;
            // Invariant culture keeps a dot as decimal separator, e.g. 1.5 becomes "1.5" and never
            // "1,5", so the folder does not depend on device locale.
            string clientVersion = clientVersionFloat.ToString(CultureInfo.InvariantCulture);

            RuntimePlatform os = configurationManager.RuntimePlatform;
            // Folder below the bundle root, e.g. Android and 1.5 give "Android/1.5/".
            string platformFolder = string.Format("{0}/{1}/", os, clientVersion);
            string testServerAddress = configurationManager.ConfigurationData.AppConfigParameters.TestBundlesUrl;

            ConfigTestFileAddress = string.Format("{0}{1}", testServerAddress, platformFolder);

            if (UseTestBundles)
            {
                _baseUrl = ConfigTestFileAddress;
            }
            else
            {
                UrlsParameters urlParameters = configurationManager.ConfigurationData.RemoteAppDataConfig.Urls;
                // The remote root is the URL entry named Bundles in the remote app configuration.
                _baseUrl = urlParameters.UrlsByName("Bundles") + platformFolder;
            }
            _baseLocalUrl = ("File://" + Application.dataPath) + "/Bundles/";

            // _baseUrl is set before the request; the reply is handled by StoreJson as a
            // JsonAllBundlesData message.
            BundlesNetCommand.RequestBundles(_baseUrl);
        }

        public void ClearAllAssets()
        {
            // Only the dictionary is emptied; the next DownloadBundleContent for an id adds a
            // fresh entry from _jsonData.
            BundlesList.Clear();
        }

        // helpers /////////////////////////////////////////////////////////

        private void CreateTransition(int machineId, GameState state, long totalBonusWin)
        {
            // Recorded before branching so Update and DownloadBundleContent later publish the
            // matching state.
            _requestState = state;
            switch (state)
            {
                case GameState.Login:
                    // Login is published at once with id -100, before any download.
                    var transitionPayloadVid = new GameTransitionPayload(GameState.Login, -100);
                    Singleton<IMessenger, Messenger>.Default.Publish(transitionPayloadVid);
                    if (UseBundles)
                    {
                        IConfigurationManager configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
                        var isSalesLayerEnabled = configurationManager.ConfigurationData.RemoteAppDataConfig.IsSalesLayerEnabled;
                        if (isSalesLayerEnabled)
                        {
                            // isTransitAfterDone is true, so Update polls bundle -3 and publishes
                            // a second Login transition when it completes, or
                            // DownloadBundleContent does so at once if -3 is not in the list;
                            // isShowLoader false keeps the loader hidden.
                            StartDownloadSingle(-3, true, false, null);
                        }
                    }
                    else
                    {
                        // Without bundles the sales content is loaded as an additive scene
                        // instead.
                        var additiveSceneLoadPayload = new AdditiveSceneLoadPayload(ResourceBundleId.Sales);
                        Singleton<IMessenger, Messenger>.Default.Publish(additiveSceneLoadPayload);
                    }
                    break;
                case GameState.Lobby:
                    if (UseBundles)
                    {
                        // The second call overwrites _requestId without touching
                        // IsRequestReceived, so Update ends up polling bundle -4 and publishes the
                        // Lobby transition with that id.
                        StartDownloadSingle(machineId, true, true, null);
                        StartDownloadSingle(-4, false, true, null);
                    }
                    else
                    {
                        var transitionPayloadLobby = new GameTransitionPayload(state, machineId);
                        Singleton<IMessenger, Messenger>.Default.Publish(transitionPayloadLobby);
                    }
                    break;
                case GameState.Slot:
                    if (UseBundles)
                    {
                        StartDownloadSingle(machineId, true, true, null);
                    }
                    else
                    {
                        var transitionPayloadSlot = new GameTransitionPayload(state, machineId);
                        Singleton<IMessenger, Messenger>.Default.Publish(transitionPayloadSlot);
                    }
                    break;
                case GameState.BonusLevel:
                    // Bonus levels are published directly in both branches, carrying
                    // totalBonusWin, and start no download.
                    if (UseBundles)
                    {
                        var transitionPayloadBonusLevel = new GameTransitionPayload(state, machineId, totalBonusWin);
                        Singleton<IMessenger, Messenger>.Default.Publish(transitionPayloadBonusLevel);
                    }
                    else
                    {
                        var transitionPayloadBonusLevel = new GameTransitionPayload(state, machineId, totalBonusWin);
                        Singleton<IMessenger, Messenger>.Default.Publish(transitionPayloadBonusLevel);
                    }
                    break;
                case GameState.Back:
                    // Back publishes immediately with the id passed in, which is -100 from
                    // TransitRequestBack.
                    var transitionPayloadBack = new GameTransitionPayload(state, machineId);
                    Singleton<IMessenger, Messenger>.Default.Publish(transitionPayloadBack);
                    break;
            }
        }

        private int GetBundleIndexFromServerId(int serverId)
        {
            // -100 is the not-found marker checked by DownloadBundleContent; the loop continues
            // after a match, so a duplicated id yields its last index.
            var bundleIndex = -100;
            for (int i = 0; i < _jsonData.Bundles.Count; i++)
            {
                JsonBundleData bundle = _jsonData.Bundles[i];
                if (bundle.Id == serverId)
                {
                    bundleIndex = i;
                }
            }
            return bundleIndex;
        }

        private void StartDownloadSingle(int id, bool isTransitAfterDone, bool isShowLoader, Action downloadRepeatCallback)
        {
            // Every call overwrites the polled id, including queue downloads with
            // isTransitAfterDone false.
            _requestId = id;
            if (isTransitAfterDone)
            {
                // Only tracked downloads enable polling and reset the stall counters; queue
                // downloads leave the current request's counters unchanged.
                IsRequestReceived = true;
                ResetCounters();

                //show loader once 
                if (isShowLoader)
                {
                    Singleton<IMessenger, Messenger>.Default.Publish(new ShowLoaderPayload(LoaderType.ProgressBar, true, true, 0));
                }
            }
            // The callback goes on to the bundle entry; StartDownlodAll passes DownloadRepeat so
            // the next queue entry starts from it.
            DownloadBundleContent(id, downloadRepeatCallback);
        }

        public void StartDownlodAll()
        {
            // Past the end of the list id stays -100, and unless such a key exists neither branch
            // starts a download, which ends the chain.
            var id = -100;
            if (_downloadQueueIndex < _jsonData.Bundles.Count)
            {
                id = _jsonData.Bundles[_downloadQueueIndex].Id;
            }

            if (BundlesList.ContainsKey(id))
            {
                BundleDownloader.State state = BundlesList[id].GetState();
                // Bundles already complete or in flight are skipped by moving straight to the next
                // queue entry.
                if (state != BundleDownloader.State.Complete && state != BundleDownloader.State.Downloading && state != BundleDownloader.State.Starting)
                {
                    StartDownloadSingle(id, false, true, DownloadRepeat);
                }
                else
                {
                    DownloadRepeat();
                }

            }
            else
            {
                // Repeats the bound check so an exhausted queue starts nothing here.
                if (_downloadQueueIndex < _jsonData.Bundles.Count)
                {
                    StartDownloadSingle(id, false, true, DownloadRepeat);
                }
            }
        }

        private void DownloadRepeat()
        {
            // Runs as the callback handed to StartDownload, or directly for skipped bundles, so
            // the queue advances one entry per call.
            _downloadQueueIndex++;
            // StartDownlodAll checks the index again against _jsonData.Bundles, so an index past
            // the list's end starts nothing even when this test passes.
            if ((_downloadQueueIndex <= BundlesList.Count) && !_downloadQueueStop)
            {
                StartDownlodAll();
            }
        }

        private void StopDownloadSingle(int id, bool unloadBundle)
        {
            // Completed bundles stay loaded, since StopBundleContent skips them.
            StopBundleContent(id, unloadBundle);
        }

        private string GenerateBundleUrl(int bundleId, string bundleName)
        {
            // The remote root is the default; only a Local bundle whose first file exists on disk
            // switches to the local root.
            string url = _baseUrl;

            int bundleIndex = GetBundleIndexFromServerId(bundleId);
            // An unknown id gives index -100 and the list indexer throws, so DownloadBundleContent
            // checks for -100 before calling this.
            var isInLocalDownload = _jsonData.Bundles[bundleIndex].Local;
            if (isInLocalDownload)
            {
                // Only the first file decides whether the bundle is read locally.
                var bundleFilePath = GetLocalFilePath(bundleIndex, 0);
                var paths = GetLocalFilesPath(bundleIndex);
                // Files of the other resolution are removed before the lookup, so only the current
                // resolution's files stay on disk.
                RemoveFilesWithWrongResolution(paths);

                LogHelper.Log(LogOperationType.Bundles, "trying to find bundle locally... (" + bundleFilePath + ")", LogTarget.Console | LogTarget.File);
                if (File.Exists(bundleFilePath))
                {
                    LogHelper.Log(LogOperationType.Bundles, "local bundle found!", LogTarget.Console | LogTarget.File);
                    url = _baseLocalUrl;
                }
                else
                {
                    LogHelper.Log(LogOperationType.Bundles, "could not find file locally, downloading from server...", LogTarget.Console | LogTarget.File);
                    // Clearing Local on the list entry treats the bundle as remote from then on,
                    // so DownloadBundleContent hands the server URL and a false flag to
                    // StartDownload.
                    _jsonData.Bundles[bundleIndex].Local = false;
                }
            }
            
            // Example: root "<root>Android/1.5/", id 12 and name "Reels" give
            // "<root>Android/1.5/12_Reels/".
            return string.Format("{0}{1}_{2}/", url, bundleId, bundleName);
        }

        private string GetLocalFilePath(int bundleId, int fileIndex)
        {
            // bundleId is used as an index into _jsonData.Bundles, as GenerateBundleUrl passes it,
            // not as a server id.
            var fileName = _jsonData.Bundles[bundleId].Files[fileIndex].FileName;
            var fileType = _jsonData.Bundles[bundleId].Files[fileIndex].FileType;
            int version = _jsonData.Bundles[bundleId].Version;

            var resolutionString = String.Empty;

            string os = "WindowsEditor";
            string filepath = Application.dataPath + "/Bundles/" + bundleId + "_" + fileName + "/";

            // In the editor the fixed name from the ternary is used, otherwise the name of the
            // running platform's enum value.
            os = Application.isEditor ? "WP8Player" : Application.platform.ToString();

            IResolutionHelper resolutionHelper = IocManager.Default.Resolve<IResolutionHelper>();
            // Only SD and HD add a suffix; any other resolution type leaves it empty.
            switch (resolutionHelper.GetResolutionType())
            {
                case SupportedResolution.SD:
                    resolutionString = "_SD";
                    break;
                case SupportedResolution.HD:
                    resolutionString = "_HD";
                    break;
            }

            // Example: index 2, file Reels, type Art, HD, Android, version 4 give
            // <dataPath>/Bundles/2_Reels/Reels_Art_HD_Android_4.unity3d.
            string bundleFilePath = string.Format("{0}{1}_{2}{3}_{4}_{5}.unity3d", filepath, fileName, fileType, resolutionString, os, version);

            return bundleFilePath;
        }

        private string[] GetLocalFilesPath(int bundleId)
        {
            int version = _jsonData.Bundles[bundleId].Version;
            string resolutionString = string.Empty;

            string os = "WindowsEditor";

            os = Application.isEditor ? "WP8Player" : Application.platform.ToString();

            IResolutionHelper resolutionHelper = IocManager.Default.Resolve<IResolutionHelper>();
            switch (resolutionHelper.GetResolutionType())
            {
                case SupportedResolution.SD:
                    resolutionString = "_SD";
                    break;
                case SupportedResolution.HD:
                    resolutionString = "_HD";
                    break;
            }

            // Builds the same path as GetLocalFilePath for each file of the bundle at this index,
            // in file order; an empty file list gives an empty array.
            string[] paths = new string[_jsonData.Bundles[bundleId].Files.Count];
            for (int i = 0; i < paths.Length; i++)
            {
                var fileName = _jsonData.Bundles[bundleId].Files[i].FileName;
                var fileType = _jsonData.Bundles[bundleId].Files[i].FileType;

                string filepath = Application.dataPath + "/Bundles/" + bundleId + "_" + fileName + "/";
                string bundleFilePath = string.Format("{0}{1}_{2}{3}_{4}_{5}.unity3d", filepath, fileName, fileType, resolutionString, os, version);

                paths[i] = bundleFilePath;
            }

            return paths;
        }

        private void RemoveFilesWithWrongResolution(string[] paths)
        {
            IResolutionHelper resolutionHelper = IocManager.Default.Resolve<IResolutionHelper>();
            // Each path is mapped to the other resolution's name, and that file is deleted if
            // present; other resolution types delete nothing.
            switch (resolutionHelper.GetResolutionType())
            {
                case SupportedResolution.SD:
                    foreach (string path in paths)
                    {
                        string newPath = path.Replace("_SD", "_HD");
                        if (File.Exists(newPath))
                        {
                            File.Delete(newPath);
                        }
                    }
                    break;
                case SupportedResolution.HD:
                    foreach (string path in paths)
                    {
                        string newPath = path.Replace("_HD", "_SD");
                        if (File.Exists(newPath))
                        {
                            File.Delete(newPath);
                        }
                    }
                    break;
            }
        }

        private void DownloadBundleContent(int id, Action downloadRepeatCallback)
        {
            int bundleIndex = GetBundleIndexFromServerId(id);
            // -100 means the id is not in the bundle list; the transition is published anyway, so
            // the scene loads without a downloaded bundle.
            if (bundleIndex == -100)
            {
                LogHelper.Log(LogOperationType.Bundles, string.Format("bundle with id {0} does not exist in json, trying to load locally", id), LogTarget.Console | LogTarget.File);
                IsRequestReceived = false;
                Singleton<IMessenger, Messenger>.Default.Publish(new GameTransitionPayload(_requestState, _requestId, -1, LoaderType.ProgressBar, isWithFade: true));
                return;
            }

            JsonBundleData bundleData = _jsonData.Bundles[bundleIndex];
            int bundleId = bundleData.Id;
            string nameForUrl = bundleData.Name;
            // The URL is built before the state checks, so the local-file lookup and the removal
            // of other-resolution files run even when the method returns early below.
            string url = GenerateBundleUrl(bundleId, nameForUrl);

            BundleDownloader.State bundleState;
            if (BundlesList.ContainsKey(id))
            {
                bundleState = BundlesList[id].GetState();
                // Complete or in-flight entries need no new download.
                if (bundleState == BundleDownloader.State.Complete || bundleState == BundleDownloader.State.Downloading || bundleState == BundleDownloader.State.Starting)
                {
                    return;
                }
                // Error or Unknown entries are stopped and unloaded before being started again.
                if (bundleState == BundleDownloader.State.Error || bundleState == BundleDownloader.State.Unknown)
                {
                    StopBundleContent(id, true);
                }
            }
            else
            {
                // New entries hold the same JsonBundleData object as _jsonData, so a Local flag
                // changed through either is seen by both.
                BundlesList.Add(id, bundleData);
            }

            // The entry is already registered when the space check fails, so it stays in
            // BundlesList unstarted; the dialog from CheckForFreeSpace also stops polling.
            if (!CheckForFreeSpace())
            {
                return;
            }

            // Local is read after GenerateBundleUrl, which may have cleared it when the first file
            // was missing.
            bundleData.StartDownload(gameObject, url, downloadRepeatCallback, BundlesList[id].Local);
        }

        private void StopBundleContent(int id, bool isToUnloadBundle)
        {
            // Ids never added are ignored, so stopping a bundle that never started does nothing.
            if (!BundlesList.ContainsKey(id))
            {
                return;
            }

            var bundleState = BundlesList[id].GetState();

            // Complete bundles are never stopped or unloaded here.
            if (bundleState != BundleDownloader.State.Complete)
            {
                BundlesList[id].StopDownload(isToUnloadBundle);
            }
        }

        private void StopAllButOne(int machineId)
        {
            // The queue and polling are halted before any bundle is stopped.
            _downloadQueueStop = true;

            IsRequestReceived = false;

            foreach (var bundleInList in BundlesList)
            {
                // With machineId of -1 or lower every bundle is stopped; otherwise that one is
                // kept and becomes the polled id, although polling stays off.
                if (machineId > -1)
                {
                    if (bundleInList.Key == machineId)
                    {
                        continue;
                    }
                    else
                    {
                        _requestId = machineId;
                    }
                }

                StopDownloadSingle(bundleInList.Key, true);
            }
        }

        private bool CheckForFreeSpace()
        {
            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            var localFolders = IocManager.Default.Resolve<ILocalFolders>();

            // Both thresholds must hold: the hard minimum, and the configured minimum less what
            // the cache already occupies; e.g. minimum 500 with 200 cached needs 300 free, yet
            // with a hard minimum of 400, 350 free still fails.
            long HardMinimumSpaceNeeded = configurationManager.ConfigurationData.AppConfigParameters.HardMinimumSpaceNeeded;
            long minimumSpaceNeeded = configurationManager.ConfigurationData.AppConfigParameters.MinimumSpaceNeeded - Caching.spaceOccupied;
            long availableSpace = localFolders.GetAvailableFreeSpace();
            
            if (availableSpace >= minimumSpaceNeeded && availableSpace >= HardMinimumSpaceNeeded)
            {
                return true;
            }

            LogHelper.Log(LogOperationType.Trace, string.Format("Not enough space (availableSpace = {0}, minimumSpaceNeeded {1}), Trying to clear cache...", availableSpace, minimumSpaceNeeded), LogTarget.Console | LogTarget.File);
            // Cleaning the cache is the first remedy; minimumSpaceNeeded is not recomputed
            // afterwards, so it still reflects the cache size before cleaning.
            bool cacheCleared = Caching.CleanCache();

            // Before the first check completes, the local cache folder is deleted as well; a
            // failure there is only logged.
            if (!_isFirstCheckForFreeSpaceDone)
            {
                //try to remove local folder
                try
                {
                    localFolders.DeleteCacheFolder();
                }
                catch (Exception ex)
                {
                    LogHelper.LogException(LogOperationType.Bundles, "Could not delete local folder", ex);
                }
            }
            LogHelper.Log(LogOperationType.Trace, "Cache cleared: " + cacheCleared, LogTarget.Console | LogTarget.File);

            // Free space is measured again only when the clean reported success; otherwise the
            // dialog is shown directly.
            if (cacheCleared)
            {
                availableSpace = localFolders.GetAvailableFreeSpace();
                if (availableSpace >= minimumSpaceNeeded && availableSpace >= HardMinimumSpaceNeeded)
                {
                    return true;
                }

                LogHelper.Log(LogOperationType.Trace, string.Format("*** Still not enough space (availableSpace = {0}, minimumSpaceNeeded {1})", availableSpace, minimumSpaceNeeded), LogTarget.Console | LogTarget.File);
                // After the initial check the slot-level OK dialog is used; before it, the
                // app-level dialog whose button quits.
                if (_isFirstCheckForFreeSpaceDone)
                {
                    ShowMinimumSpaceDialog();
                }
                else
                {
                    ShowInitialMinimumSpaceDialog();
                }

                return false;
            }
            else
            {
                if (_isFirstCheckForFreeSpaceDone)
                {
                    ShowMinimumSpaceDialog();
                }
                else
                {
                    ShowInitialMinimumSpaceDialog();
                }
                return false;
            }
        }
        
        private void ShowInitialMinimumSpaceDialog()
        {
            // Stops polling and subscribes to the dialog result, which quits the application.
            IsRequestReceived = false;
            var messenger = Singleton<IMessenger, Messenger>.Default;
            messenger.Subscribe<ErrorDialogResultPayload>(OnMinimumSpaceExecution);
            messenger.Publish(new ShowLoaderPayload(LoaderType.All, false, true, 0));
            _minimumSpaceDialogPayload = new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Need More Space", "(3003)", "You don't have enough free space to run this app. Please free up some of your disk space.", "Quit", false);
            messenger.Publish<BaseOpenDialogPayload>(_minimumSpaceDialogPayload);
        }

        private void ShowMinimumSpaceDialog()
        {
            // Unlike the initial dialog no result handler is subscribed, so OK only closes it.
            IsRequestReceived = false;
            var messenger = Singleton<IMessenger, Messenger>.Default;
            messenger.Publish(new ShowLoaderPayload(LoaderType.All, false, true, 0));
            _minimumSpaceDialogPayload = new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Need More Space", "(5004)", "You don't have enough free space to play this slot. Please free up some of your disk space.", "OK", false);
            messenger.Publish<BaseOpenDialogPayload>(_minimumSpaceDialogPayload);
        }

        private void OnMinimumSpaceExecution(ErrorDialogResultPayload errorDialogResultPayload)
        {
            //is it our dialog
            if (!object.ReferenceEquals(errorDialogResultPayload.ErrorDialogPayload, _minimumSpaceDialogPayload))
            {
                return;
            }
            // Cleared and unsubscribed before quitting, so a repeated result is ignored.
            _minimumSpaceDialogPayload = null;

            Singleton<IMessenger, Messenger>.Default.Unsubscribe<ErrorDialogResultPayload>(OnMinimumSpaceExecution);

            Application.Quit();
        }

        private void ResetCounters()
        {
            // Called when a tracked download starts so stall timing and progress comparison begin
            // from zero; with _oldProgress at 0 the first positive total is published.
            _time = 0;
            _retryCount = 0;
            _oldProgress = 0;
        }

        protected void OnDestroy()
        {
            // Undoes the bundle-list and transition subscriptions and the registration from Awake,
            // so a destroyed instance is no longer resolved or sent those messages.
            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
            messenger.Unsubscribe<JsonAllBundlesData>(StoreJson);
            messenger.Unsubscribe<TransitionToLoginPayload>(TransitRequestLogin);
            messenger.Unsubscribe<TransitionToLobbyPayload>(TransitRequestLobby);
            messenger.Unsubscribe<TransitionToSlotPayload>(TransitRequestSlot);
            messenger.Unsubscribe<TransitionToBonusLevelPayload>(TransitRequestBonusLevel);
            messenger.Unsubscribe<TransitionBackPayload>(TransitRequestBack);
            IocManager.Default.Unregister<IBundleManager>(this);
        }

        private void StoreJson(JsonAllBundlesData jsonAllBundlesData)
        {
            Debug.LogWarning("StoreJson");
            // A reply with an empty Platform or the value "Error" counts as a failed list request.
            if (string.IsNullOrEmpty(jsonAllBundlesData.Platform) || jsonAllBundlesData.Platform == "Error")
            {
                IsRequestReceived = false;
                IMessenger messenger = Singleton<IMessenger, Messenger>.Default;

                // Loader hidden and a Retry dialog shown; the held transition stays in
                // _originalTransitionPayload for the retry.
                messenger.Publish(new ShowLoaderPayload(LoaderType.All, false, false, 0));
                messenger.Subscribe<ErrorDialogResultPayload>(OnRetryJsonExecution);
                _retryJsonDialogPayload = new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong", "(5005)", "Don’t worry, please try back later.", "Retry", false);
                messenger.Publish<BaseOpenDialogPayload>(_retryJsonDialogPayload);
            }
            else
            {
                // Marking initialized before republishing lets the republished transition pass
                // InternalTransit straight to CreateTransition instead of starting another
                // initialization.
                _jsonData = jsonAllBundlesData;
                _isInitialized = true;
                Singleton<IMessenger, Messenger>.Default.Publish(_originalTransitionPayload);
                // Cleared only on success, so a failed reply keeps it for the retry.
                _originalTransitionPayload = null;
            }
        }

        private void OnRetryJsonExecution(ErrorDialogResultPayload errorDialogResultPayload)
        {
            //is it our dialog
            if (!object.ReferenceEquals(errorDialogResultPayload.ErrorDialogPayload, _retryJsonDialogPayload))
            {
                return;
            }
            _retryJsonDialogPayload = null;

            Singleton<IMessenger, Messenger>.Default.Unsubscribe<ErrorDialogResultPayload>(OnRetryJsonExecution);
            // The loader is shown again before the list is requested once more.
            Singleton<IMessenger, Messenger>.Default.Publish(new ShowLoaderPayload(LoaderType.ProgressBar, true, false, 0));
            InitBundleManager(_originalTransitionPayload);
        }

        private void TransitRequestLogin(TransitionToLoginPayload transitionToLoginPayload)
        {
            // Fixed ids are used here: Login -2 and Lobby 0; slots and bonus levels take MachineId
            // from the payload.
            InternalTransit(transitionToLoginPayload, -2, GameState.Login);
        }

        private void TransitRequestLobby(TransitionToLobbyPayload transitionToLobbyPayload)
        {
            InternalTransit(transitionToLobbyPayload, 0, GameState.Lobby);
        }

        private void TransitRequestSlot(TransitionToSlotPayload transitionToSlotPayload)
        {
            InternalTransit(transitionToSlotPayload, transitionToSlotPayload.MachineId, GameState.Slot);
        }

        private void TransitRequestBonusLevel(TransitionToBonusLevelPayload transitionToBonusLevelPayload)
        {
            InternalTransit(transitionToBonusLevelPayload, transitionToBonusLevelPayload.MachineId, GameState.BonusLevel);
        }

        private void TransitRequestBack(TransitionBackPayload transitionBackPayload)
        {
            // Leaving the trial slot that is currently being played opens a keep-playing dialog
            // instead of going back.
            if (IsPlayerTriesGoBackFromTrialSlot())
            {
                ShowKeepPlayingDialog();
            }
            else
            {
                InternalTransit(null, -100, GameState.Back);
            }
        }

        private void ShowKeepPlayingDialog()
        {
            var userData = IocManager.Default.Resolve<IUserData>();
            // Expects TrialPlayData to be present; it is only called after
            // IsPlayerTriesGoBackFromTrialSlot returned true.
            var trialPlayData = (TrialPlayData)userData.StateDictionary["TrialPlayData"];
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new KeepPlayingTrialSlotOpenDialogPayload(trialPlayData.MachineId, trialPlayData.MachineName, DialogPriority.Normal));
        }

        private bool IsPlayerTriesGoBackFromTrialSlot()
        {
            var userData = IocManager.Default.Resolve<IUserData>();
            var gameManager = IocManager.Default.Resolve<IGameManager>();
            // Missing or null trial data means a normal back; otherwise it only counts when the
            // trial machine is the current machine.
            if (!userData.StateDictionary.ContainsKey("TrialPlayData"))
            {
                return false;
            }
            var trialPlayData = (TrialPlayData)userData.StateDictionary["TrialPlayData"];

            return (trialPlayData != null && trialPlayData.MachineId == gameManager.CurrentMachineId);
        }

        private void InternalTransit(BaseSceneTransitionPayload transitionToLoginPayload, int bundleId, GameState gameState)
        {
            LogHelper.Log(LogOperationType.Bundles, "InternalTransit, _isInitialized = " + _isInitialized, LogTarget.Console);
            // Without bundles no list is needed, so transitions go straight through even when
            // uninitialized; otherwise the first request only starts initialization and runs again
            // when StoreJson republishes it.
            if (!_isInitialized && UseBundles)
            {
                InitBundleManager(transitionToLoginPayload);
            }
            else
            {
                if (gameState == GameState.BonusLevel)
                {
                    // The cast relies on TransitRequestBonusLevel being the only caller that
                    // passes BonusLevel.
                    var transitToBonusLevelPayload = (TransitionToBonusLevelPayload)transitionToLoginPayload;
                    CreateTransition(bundleId, gameState, transitToBonusLevelPayload.TotalBonusLevelWin);
                }
                else
                {
                    // Other states pass -1 as total bonus win, which only the BonusLevel branch of
                    // CreateTransition reads.
                    CreateTransition(bundleId, gameState, -1);
                }
            }
        }
    }
}
