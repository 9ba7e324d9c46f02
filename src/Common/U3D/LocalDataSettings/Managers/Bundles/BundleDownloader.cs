/*
 * Downloads one asset bundle, or loads it from Unity's cache, and reports through two callbacks:
 * raw progress values, and a state paired with the bundle or null. StartBundleDownload stores the
 * URL, version, checksum and callbacks, then starts DownloadBundle. That coroutine waits for the
 * cache, creates the WWW request, and when it finishes sends the bundle with Complete, or null
 * with Error or Unknown. Meanwhile Update polls the same request each frame while _started is set,
 * forwards progress, and aborts after a stall. ClearDownload marks the instance disposed and
 * destroys the component, so each instance handles a single download.
 */
using System;
using System.Collections;

using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles
{
    public class BundleDownloader : MonoBehaviour
    {
        public enum BundleType
        {
            AssetBundle,
            SceneBundle,
        }

        public enum State
        {
            Unknown,
            Starting,
            Downloading,
            Complete,
            Error,
        }

        /// <summary>
        /// Counts seconds without any progress increase, not total download time.
        /// </summary>
        private const float TimeOut = 30.0f;

        /// <summary>
        /// Moves from Unknown through Starting and Downloading to Complete or Error. Update stops
        /// polling once Complete is reached.
        /// </summary>
        public State BundleState;

        public string Name;

        public BundleType TheBundleType;

        private AssetBundle _bundle;
        /// <summary>
        /// Is also called with a null bundle for intermediate states, including Downloading on each
        /// frame where progress lies strictly between 0 and 1.
        /// </summary>
        private Action<AssetBundle, State> _bundleCallback;

        private uint _checkSum;
        /// <summary>
        /// Holds the value of _time at the last progress increase, which the stall check measures
        /// from.
        /// </summary>
        private float _compareTime;
        private WWW _download;

        /// <summary>
        /// Holds the highest progress seen so far. Only a rise above it resets the stall timer.
        /// </summary>
        private float _oldProgress;

        private Action<float> _progressCallback;

        /// <summary>
        /// Set once the WWW request exists, and cleared when polling finishes or times out. It
        /// gates all work in Update.
        /// </summary>
        private bool _started;
        /// <summary>
        /// Set by ClearDownload so that later checks stop reading the request or reporting errors.
        /// </summary>
        private bool _isDisposed;

        private float _time;
        private string _url;

        private int _version;

        private void Start()
        {
            BundleState = State.Unknown;
        }

        private void Update()
        {
            // Nothing is polled before DownloadBundle has created the request, after completion,
            // or after a timeout.
            if (!_started || BundleState == State.Complete)
            {
                return;
            }

            if (!_download.isDone)
            {
                CheckProgress();

                // Example: if progress stays at 0.4 from _time 12 until _time 42, then 42 - 12 =
                // 30 reaches TimeOut, and the download is aborted.
                if (_download.progress > _oldProgress)
                {
                    _oldProgress = _download.progress;
                    _compareTime = _time;
                }

                if (_time - _compareTime >= TimeOut)
                {
                    BundleState = BundleDownloader.State.Error;
                    LogHelper.LogError(LogOperationType.Bundles, string.Format("The bundle at: {0} has timed out (over {1} seconds) with progress of {2} (download)", _url, TimeOut, _download.progress));
                    // Polling and the DownloadBundle coroutine stop here, and the download is
                    // aborted.
                    StopAllCoroutines();
                    _download.Dispose();
                    _started = false;
                    // The callback receives null with Error after the request has already been
                    // disposed.
                    _bundleCallback.Invoke(null, BundleState);
                }

                // The clock advances after the stall check, so the first polled frame compares
                // zero elapsed time.
                _time += Time.deltaTime;
            }
            else if (BundleState != State.Error)
            {
                // Only chooses a log message and stops polling. The bundle callback for a finished
                // request is sent by DownloadBundle.
                var downloadedFromCache = Caching.IsVersionCached(_url, _version);
                if (downloadedFromCache)
                {
                    LogHelper.Log(LogOperationType.Bundles, string.Format("The bundle at: {0} has finished loading from cache in {1} seconds", _url, _time));
                    _started = false;
                }
                else
                {
                    LogHelper.Log(LogOperationType.Bundles, string.Format("The bundle at: {0} has finished downloading in {1} seconds", _url, _time));
                    _started = false;
                }
            }
        }

        /// <summary>
        /// Callers should use this once per instance, because state such as _time and _oldProgress
        /// is never reset.
        /// </summary>
        public void StartBundleDownload(string url, int version, uint checkSum, string fileName, BundleType type,
                                        Action<AssetBundle, State> bundleCallback, Action<float> progressCallback)
        {
            _url = url;
            _version = version;
            _checkSum = checkSum;
            Name = fileName;
            TheBundleType = type;
            _progressCallback = progressCallback;
            _bundleCallback = bundleCallback;

            StartCoroutine(DownloadBundle());
        }

        public IEnumerator DownloadBundle()
        {
            // LoadFromCacheOrDownload needs the cache system ready, so the coroutine waits one
            // frame at a time until it is.
            while (!Caching.ready)
            {
                yield return null;
            }

            var message = string.Empty;

            // Only the log message depends on this check. Both paths make the same request below.
            if (Caching.IsVersionCached(_url, _version))
            {
                message = string.Format("The bundle at: {0} is already cached, loading from cache....", _url);
            }
            else
            {
                message = string.Format("The bundle at: {0} is not cached, downloading....", _url);

                var userData = IocManager.Default.Resolve<IUserData>();
                if (userData.IsNewPlayer)
                {
                }
            }

            LogHelper.Log(LogOperationType.Bundles, message, LogTarget.Console | LogTarget.File);

            LogHelper.Log(LogOperationType.Bundles, string.Format("Downloading: {0} Version: {1} Checksum: {2}", _url, _version, _checkSum));

            // If this URL and version are already cached, the request reads the cache; otherwise
            // it downloads and stores the bundle under that version, checked against _checkSum.
            _download = WWW.LoadFromCacheOrDownload(_url, _version, _checkSum);
            _started = true;

            if (_download != null)
            {
                yield return _download;
            }
            else
            {
                LogHelper.LogError(LogOperationType.Bundles, "download is null (at: DownloadBundle)");
                yield break;
            }

            // IsError has already sent Error to the callback before this point.
            if (IsError())
            {
                BundleState = State.Error;
                _bundleCallback.Invoke(null, BundleState);
                yield break;
            }

            // After ClearDownload the request is no longer read. _bundle then stays null, and the
            // disposed branch below reports Unknown.
            if (!_isDisposed)
            {
                _bundle = _download.assetBundle;
            }

            if (_bundle != null)
            {
                BundleState = State.Complete;
                _bundleCallback.Invoke(_bundle, BundleState);
            }
            else
            {
                if (!_isDisposed)
                {
                    BundleState = State.Error;
                    _bundleCallback.Invoke(null, BundleState);
                    LogHelper.LogError(LogOperationType.Bundles, "_bundle is null (at: DownloadBundle)");
                }
                else
                {
                    BundleState = State.Unknown;
                    _bundleCallback.Invoke(null, BundleState);
                    LogHelper.Log(LogOperationType.Bundles, "_bundle has been disposed (at: DownloadBundle)");
                }
            }

            // Runs on success too, destroying this component. With false the bundle is not
            // unloaded, so the callback's receiver keeps ownership of it.
            ClearDownload(false);
        }

        /// <summary>
        /// Returns true when the request is null or reports a non-empty error, sending Error to the
        /// callback in both cases. The error case also publishes a ShowLoaderPayload. After
        /// disposal it always returns false.
        /// </summary>
        private bool IsError()
        {
            if (!_isDisposed)
            {
                if (_download == null)
                {
                    BundleState = State.Error;
                    _bundleCallback.Invoke(null, BundleState);
                    LogHelper.LogError(LogOperationType.Bundles, "download is null (at: IsError)");

                    return true;
                }

                if (string.IsNullOrEmpty(_download.error))
                {
                    return false;
                }

                BundleState = State.Error;
                _bundleCallback.Invoke(null, BundleState);
                LogHelper.LogError(LogOperationType.Bundles, _download.url + " " + _download.error);
                Singleton<IMessenger, Messenger>.Default.Publish(new ShowLoaderPayload(LoaderType.All, false, true));
                return true;
            }

            return false;
        }

        private void CheckProgress()
        {
            if (_isDisposed)
            {
                return;
            }

            if (_download != null)
            {
                var progress = _download.progress;
                // Raw progress is forwarded on every call, even before the state changes.
                _progressCallback.Invoke(progress);

                if (_download.isDone)
                {
                    return;
                }

                // Once progress reaches 1 or the state is Error, the state is left as it is.
                if (progress >= 1f || BundleState == State.Error)
                {
                    return;
                }

                if (progress <= 0f)
                {
                    BundleState = State.Starting;
                }

                // Example: a progress of 0.25 sets Downloading and notifies the bundle callback
                // with null. A progress of 0 only sets Starting, without a callback.
                if (progress < 1f && progress > 0f)
                {
                    BundleState = State.Downloading;
                    _bundleCallback.Invoke(null, BundleState);
                }
            }
            else
            {
                LogHelper.LogError(LogOperationType.Bundles, "download is null (at: CheckProgress)");
            }
        }

        public void ClearDownload(bool unloadBundle)
        {
            // A Complete download skips this block: its bundle stays loaded, and no further
            // callback is sent.
            if (BundleState != State.Complete)
            {
                BundleState = State.Unknown;
                LogHelper.Log(LogOperationType.Bundles, string.Format("removing downloader of {0}", Name));

                if (unloadBundle && _bundle != null)
                {
                    // Passing true also destroys objects already loaded from the bundle.
                    _bundle.Unload(true);
                }

                _bundle = null;

                _bundleCallback.Invoke(null, BundleState);
            }

            _isDisposed = true;
            // Destroy removes only this component, not its GameObject, and Unity carries it out
            // after the current frame's update.
            Destroy(this);
        }
    }
}
