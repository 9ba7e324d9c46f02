/*
 * Boots the app and decides whether it can proceed to login. Awake registers the local folders,
 * the configuration manager, fresh metrics data and a network client core with the container.
 * Start then publishes a free-space check. If that result reports free space and the network is
 * reachable, a progress loader is shown and remote config is requested. The config handler chooses
 * one of four outcomes: a retry dialog, a maintenance image, an update-required dialog, or a
 * transition to login. Retry and update dialogs are matched by reference to payloads held in
 * fields. Once init completes, a long enough pause forces a relogin on resume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.Plugins;
using cyreno.SlotsClub.Assets.PlatformDependant.Android;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Notifications;
using cyreno.SlotsClub.Common.U3D.Mixpanel.Interfaces;
using cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers;
using UnityEngine;
using BRIRENEX.Common.Essentials;
using BRIRENEX.Common.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Logger.Interfaces;
using BRIRENEX.Common.Network.Core;
using BRIRENEX.Common.Network.Interfaces;
using cyreno.SlotsClub.Common.U3D.CommonBase;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
    /// <summary>
    /// Runs the startup chain free-space check, network check, remote config, then version check,
    /// and afterwards watches application pause for relogin.
    /// </summary>
    public class BootStrapperManager : ManagerBase
    {
        public GameObject Background;

        /// <summary>
        /// Set only on the valid-config, version-ok path; until then OnApplicationPause ignores
        /// pause and resume.
        /// </summary>
        private bool _isInitComplete;
        /// <summary>
        /// Read once in Awake from the local configuration, not from remote config.
        /// </summary>
        private float _hoursBeforeRelogin;
        private DateTime _pausedTime;

        /// <summary>
        /// Both dialog payloads are kept so result handlers can tell their own dialog from others
        /// by reference; each is cleared to null once handled.
        /// </summary>
        private ErrorOpenDialogPayload _retryConnectionDialogPayload;
        private ErrorOpenDialogPayload _updateVersionDialogPayload;

        protected override void Awake()
        {
            // Registered before the logger is initialized and before base.Awake runs.
            var LocalFoldersAndroid = new LocalFolders();
            Register<ILocalFolders>(LocalFoldersAndroid);

            ErrorLogger.Default.Initialize();

            Application.targetFrameRate = 60;
            var configurationManager = new ConfigurationManager();
            Register<IConfigurationManager>(configurationManager);
            // The relogin threshold is captured here, before base.Awake.
            _hoursBeforeRelogin = configurationManager.ConfigurationData.AppConfigParameters.HoursBeforeRelogin;

            base.Awake();

            var logMessage = String.Format("Starting up application. Session id: {0}", configurationManager.Guid);

            LogHelper.Log(LogOperationType.Trace, logMessage, LogTarget.File | LogTarget.Console);

            // Metrics are set up before IocManager.Configure and before the network client core is
            // created.
            HandleMetricsInitialization();

            IocManager.Configure(GetType());
            
            InitNetworkClientCore();
        }

        private void InitNetworkClientCore()
        {
            // Per-command response expiry times keyed by command type name. Auth, FacebookAuth and
            // Login get 8 and GetPurchases gets 5; commands not in the map are left to
            // NetworkClientCore's own handling.
            var commandTypeToCommandResponseExpiryTimeMap = new Dictionary<string, float>()
            {
                { "Auth", 8f },
                { "FacebookAuth", 8f },
                { "Login", 8f },
                { "GetPurchases", 5f }
            };

            var networkClientCore = new NetworkClientCore(new SlotsClubCommandHandlingMapper(SlotsClubCommandHandlers.HandlersList),
                new SlotsClubServletAddressProvider(), new SlotsClubPrimaryServerResponseHandler(),
                commandTypeToCommandResponseExpiryTimeMap);

            Register<INetworkClientCore>(networkClientCore);
        }

        /// <summary>
        /// Only these three payloads are subscribed permanently; ErrorDialogResultPayload handlers
        /// are added only while a matching dialog is open.
        /// </summary>
        public override void Subscribe()
        {
            Subscribe<RemoteConfigObj>(OnConfigReceived);
            Subscribe<FreeSpaceResultPayload>(OnFreeSpaceResultPayload);
            Subscribe<MaintenanceRetryPayload>(OnMaintenanceRetryPayload);

        }

        /// <summary>
        /// Replaces any already registered IMetricsData with a new MetricsData instance, so metrics
        /// from a prior registration are not reused.
        /// </summary>
        private void HandleMetricsInitialization()
        {
            var metricsData = Resolve<IMetricsData>();

            if (metricsData != null)
            {
                IocManager.Unregister<IMetricsData>();
            }

            metricsData = new MetricsData();

            IocManager.Register<IMetricsData>(metricsData, false);
        }

        private void OnFreeSpaceResultPayload(FreeSpaceResultPayload freeSpaceResultPayload)
        {
            // When no free space is reported, nothing happens here and the chain stops.
            if (freeSpaceResultPayload.IsFreeSpaceAvaiable)
            {
                // On failure, IsNetworkAvailable has already shown a retry dialog, so this method
                // only acts on success.
                var isNetworkAvailable = IsNetworkAvailable();

                if (isNetworkAvailable)
                {
                    Publish(new ShowLoaderPayload(LoaderType.ProgressBar, true, true));
                    RemoteConfigNetCommand.RequestRemoveConfig();
                }
            }
        }

        protected override void Start()
        {
            base.Start();

            // -1 is Unity's never-sleep value, which keeps the screen awake during play.
            Screen.sleepTimeout = -1;
            AdWordsManager.RegisterInstall();

            // Mixpanel is initialized before Initialize starts the startup chain.
            InitMixpanel();
            Initialize();

            var iNotificationManager = Resolve<INotificationManager>();
            // The notification manager is optional, and channel registration is skipped when none
            // is registered.
            if (iNotificationManager != null)
            {
                iNotificationManager.RegisterChannelIfNeededAsync();
            }
        }

        private void InitMixpanel()
        {
            var configManager = Resolve<IConfigurationManager>();
            var mixPanelToken = configManager.ConfigurationData.AppConfigParameters.MixpanelToken;

            var deviceId = configManager.SysInfo.DeviceUniqueIdentifier;

            var mixpanelManager = Resolve<IMixpanelManager>();
            mixpanelManager.Intitalize(mixPanelToken, deviceId);
        }

        /// <summary>
        /// Publishing the free-space check is the entry point of the chain; retry paths call this
        /// again to restart from the beginning.
        /// </summary>
        private void Initialize()
        {
            Publish(new InitalFreeSpaceCheckPayload());
        }

        /// <summary>
        /// The checks run in this order: transport error, then maintenance, then the validity flag,
        /// then the version. A config that is both erroneous and in maintenance therefore gets the
        /// retry dialog.
        /// </summary>
        private void OnConfigReceived(RemoteConfigObj remoteConfigObj)
        {
            if (remoteConfigObj.IsErroneous())
            {
                LogHelper.LogError(LogOperationType.Connectivity, "Could not get remote config data, error: " + remoteConfigObj.Error, LogTarget.File | LogTarget.Console);

                HandleRemoteConfigError();
            }
            else if (remoteConfigObj.IsMaintenance)
            {
                // Swaps the progress bar for the boxes loader while the maintenance image
                // downloads; MaintanenceImageCallback removes it.
                Publish(new ShowLoaderPayload(LoaderType.ProgressBar, false, true));
                Publish(new ShowLoaderPayload(LoaderType.Boxes, true, true));

                var networkClientCore = Resolve<INetworkClientCore>();
                networkClientCore.SendPictureRequest(remoteConfigObj.MaintenanceImg, gameObject, MaintanenceImageCallback, false);
            }
            else if (remoteConfigObj.IsValid == false)
            {
                LogHelper.LogError(LogOperationType.Connectivity, "Remote config object is not valid!", LogTarget.File | LogTarget.Console);

                HandleRemoteConfigError();
            }
            else
            {
                ErrorLogger.Default.SendLogToServer();

                var configurationManager = Resolve<IConfigurationManager>();
                // The comparison uses the remote data already stored in the configuration manager,
                // not fields of remoteConfigObj.
                var remoteConfigData = configurationManager.ConfigurationData.RemoteAppDataConfig;
                float clientVersion = configurationManager.ConfigurationData.AppConfigParameters.ClientVersion;

                // Example: a client version of 1.2 with a minimum of 1.3 takes this branch, while
                // 1.3 or higher proceeds to login.
                if (clientVersion < remoteConfigData.ClientMinVersion)
                {
                    LogHelper.LogError(LogOperationType.Connectivity, string.Format("Client is on old version! your version = {0} new version = {1} minimum version = {2}", clientVersion, remoteConfigData.ClientVersion, remoteConfigData.ClientMinVersion), LogTarget.File | LogTarget.Console);

                    Publish(new ShowLoaderPayload(LoaderType.All, false, true));
                    // Subscribed only for this dialog's lifetime; OnUpdateVersionExecution
                    // unsubscribes when it sees its own payload.
                    Subscribe<ErrorDialogResultPayload>(OnUpdateVersionExecution);

                    _updateVersionDialogPayload = new ErrorOpenDialogPayload(
                        DialogPriority.High,
                        "Update",
                        "Update needed",
                        "(3002)",
                        "Please update your application",
                        "Update");

                    Publish<BaseOpenDialogPayload>(_updateVersionDialogPayload);

                }
                else
                {
                    LogHelper.Log(LogOperationType.Connectivity, string.Format("Remote config is Valid and minimum version is Ok, Starting transition to login..."), LogTarget.File | LogTarget.Console);
                    LogHelper.Log(LogOperationType.Connectivity, remoteConfigData.ToString(), LogTarget.Console);

                    // Enables relogin handling in OnApplicationPause from this point on.
                    _isInitComplete = true;

                    Publish(new TransitionToLoginPayload(LoaderType.Particle, false));

                    // Later RemoteConfigObj payloads are ignored once login has started.
                    Unsubscribe<RemoteConfigObj>(OnConfigReceived);

                    Destroy(Background);
                }
            }
        }

        /// <summary>
        /// Shared by the erroneous and invalid config branches: it hides all loaders and opens a
        /// retry dialog whose result restarts the chain.
        /// </summary>
        private void HandleRemoteConfigError()
        {
            Publish(new ShowLoaderPayload(LoaderType.All, false, true));
            Subscribe<ErrorDialogResultPayload>(OnRetryConnectionExecution);

            _retryConnectionDialogPayload = new ErrorOpenDialogPayload(
                       DialogPriority.High,
                       "Connection Error",
                       "Could not connect to service",
                       "(3001)",
                       "Don’t worry, please try back later.",
                       "Retry");

            Publish<BaseOpenDialogPayload>(_retryConnectionDialogPayload);
        }

        private void OnUpdateVersionExecution(ErrorDialogResultPayload errorDialogResultPayload)
        {
            // Results for other error dialogs pass through untouched.
            if (ReferenceEquals(errorDialogResultPayload.ErrorDialogPayload, _updateVersionDialogPayload) == false)
            {
                return;
            }

            _updateVersionDialogPayload = null;
            Unsubscribe<ErrorDialogResultPayload>(OnUpdateVersionExecution);

            UpdateVersion();
        }

        private void UpdateVersion()
        {
            LogHelper.Log(LogOperationType.Connectivity, string.Format("User is updating version"), LogTarget.File | LogTarget.Console);

            // The store transition is published before Application.Quit.
            Publish(new TransitToAppStorePagePayload(TransitToAppStorePagePayload.AppStoreAction.AppPage, LoaderType.Particle, false));

            Application.Quit();
        }

        private bool IsNetworkAvailable()
        {
            var isNetworkAvailable = Application.internetReachability;

            // Only NotReachable counts as unavailable, so either carrier or local-area
            // reachability passes.
            if (isNetworkAvailable == NetworkReachability.NotReachable)
            {
                Publish(new ShowLoaderPayload(LoaderType.All, false, true));
                // Reuses the same retry field and handler as the remote config error path; a later
                // dialog replaces the stored payload.
                Subscribe<ErrorDialogResultPayload>(OnRetryConnectionExecution);

                _retryConnectionDialogPayload = new ErrorOpenDialogPayload(
                DialogPriority.High,
                "Connection Error",
                "Internet not available",
                "(1007)",
                "Check your internet connection",
                "Retry");

                Publish<BaseOpenDialogPayload>(_retryConnectionDialogPayload);

                LogHelper.LogError(LogOperationType.Connectivity, "Internet not available", LogTarget.Console | LogTarget.File);
                return false;
            }

            return true;
        }

        private void OnRetryConnectionExecution(ErrorDialogResultPayload errorDialogResultPayload)
        {
            // Only the most recently stored retry payload triggers a retry, because the comparison
            // is by reference.
            if (ReferenceEquals(errorDialogResultPayload.ErrorDialogPayload, _retryConnectionDialogPayload) == false)
            {
                return;
            }

            _retryConnectionDialogPayload = null;
            Unsubscribe<ErrorDialogResultPayload>(OnRetryConnectionExecution);

            RetryConnection();
        }

        private void RetryConnection()
        {
            Initialize();
        }

        protected void OnApplicationPause(bool isPaused)
        {
            // Pauses before init completes are not recorded, so early backgrounding never triggers
            // relogin.
            if (_isInitComplete == false)
            {
                return;
            }

            if (isPaused)
            {
                _pausedTime = DateTime.Now;
            }
            else
            {
                var newTime = DateTime.Now;
                // Example: with HoursBeforeRelogin 2 and a pause at 10:00, resuming at 12:00 gives
                // 12:00 <= 12:00 and triggers relogin, while resuming at 11:59 does not.
                var reloginInProgress = _pausedTime.AddHours(_hoursBeforeRelogin) <= newTime;

                if (reloginInProgress)
                {
                    var gameManager = Resolve<IGameManager>();
                    // The flag is set on the game manager before the login transition is
                    // published.
                    gameManager.IsReloginInProgress = true;

                    Publish(new TransitionToLoginPayload(LoaderType.Particle, true));
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Local settings are saved each time this component is disabled.
            var localStorageAsslesOnAndroidManager = Resolve<ILocalDataSettings>();
            localStorageAsslesOnAndroidManager.SaveSettings();
        }

        /// <summary>
        /// Restarts the whole chain from the free-space check rather than only re-requesting
        /// config.
        /// </summary>
        private void OnMaintenanceRetryPayload(MaintenanceRetryPayload maintenanceRetryPayload)
        {
            RetryConnection();
        }

        private void MaintanenceImageCallback(Texture2D maintananceImage)
        {
            // Hides the boxes loader shown while the image was requested, then opens the
            // maintenance dialog at normal priority with the downloaded texture.
            Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));

            var maintananceOpenDialogPayload = new MaintenanceOpenDialogPayload(maintananceImage, DialogPriority.Normal);
            Publish<BaseOpenDialogPayload>(maintananceOpenDialogPayload);
        }

    }
}
