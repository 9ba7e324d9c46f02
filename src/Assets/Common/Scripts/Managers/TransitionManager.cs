/*
 * Moves the game between its main scenes (login, lobby, slot, bonus level) in response to
 * published payloads, and loads the tools and sales scenes on top of them. DoTransition sends each
 * request to a per-state method, which reads the target scene name from configuration and starts
 * MakeTransition. MakeTransition arms a timeout and shows the loader; StartTransition swaps out
 * the scene; FinishTransition initializes the new scene's SceneManagerBase and records the new
 * CurrentGameState. The shared flags _isLoadInProgress and _isTransitBackInProgress block
 * overlapping requests. A failed or timed-out transition goes through TransitionOnError, which
 * falls back to an earlier state and arranges an error dialog.
 */
using System.Collections;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads.TimeoutRequests;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.InputPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
    /// <summary>
    /// This is the manager for transition between scenes (and preceding loading screens).
    /// </summary>
    public class TransitionManager : ManagerBase
    {
        #region Constants

        /// <summary>
        /// LoadToolsScene and LoadSalesScene each load these scenes once. TransitToLogin finds the
        /// tools scene's root object with GameObject.Find under the scene name, so that root must
        /// carry the same name.
        /// </summary>
        private const string ToolsSceneName = "ToolsScene";
        private const string SalesSceneName = "SalesScene";
        private const string AppStorePageUrlPrefix = "market://details?id=";
        /// <summary>
        /// Timeout passed to SceneTransitionTimeoutRequest. If the request executes while it is
        /// still the armed one, OnSceneTransitionTimeout starts error recovery.
        /// </summary>
        private const float SceneTransitionTimeoutSecs = 10f;

        #endregion

        #region Fields

        /// <summary>
        /// The current machine id which is being played by the player.
        /// This is saved because when returning to the slot machine from bonus scene we need the correct machine id.
        /// </summary>
        private int _currentMachineId = 1;

        /// <summary>
        /// Root object of the loaded main scene, found by the scene's name. DoTransition hides it
        /// and StartTransition destroys it before the next scene loads.
        /// </summary>
        private GameObject _currentScene;
        /// <summary>
        /// The running scene load. FixedUpdate polls it for progress reports.
        /// </summary>
        private AsyncOperation _asyncOperation;
        private AsyncOperation _unloadOperation;

        /// <summary>
        /// Set by ShowLoadingScreen and StartTransition. Cleared by HideLoadingScreen, by the Login
        /// branch of FinishTransition and by TransitionOnError. While it is set, the TransitTo
        /// methods ignore new requests.
        /// </summary>
        private bool _isLoadInProgress;
        private bool _isUsingBundles;
        /// <summary>
        /// Stops repeated back presses from publishing more than one back transition.
        /// FinishTransition and HideLoadingScreen reset it.
        /// </summary>
        private bool _isTransitBackInProgress;

        /// <summary>
        /// Each flag is set before its async load starts, so a second request made before the load
        /// ends does not load a second copy. Only the tools flag is reset, when TransitToLogin
        /// destroys that scene.
        /// </summary>
        private bool _isToolsSceneLoaded;
        private bool _isSalesSceneLoaded;

        /// <summary>
        /// Set by TransitionOnError. The end of FinishTransition checks it, shows the error dialog
        /// and clears it.
        /// </summary>
        private bool _isRecoveringFromError;

        /// <summary>
        /// Time to fade in and out loading screen.
        /// </summary>
        private float _fadeTime;

        /// <summary>
        /// Rate to send progress updates...
        /// </summary>
        private float _progressUpdateTime = 1f;

        /// <summary>
        /// ...Current time
        /// </summary>
        private float _progressUpdateCurrentTime;

        #endregion

        #region Current Game State

        private GameState _currentGameState;
        /// <summary>
        /// The request armed by the latest MakeTransition. OnSceneTransitionTimeout compares
        /// executions against it by reference, so timeouts from other requests are ignored.
        /// </summary>
        private TimeoutRequest _sceneTransitionTimeout;

        /// <summary>
        /// Holds the user's last recorded level.
        /// </summary>
        private int _userLevel;

        /// <summary>
        /// The setter also sets the top bar's back button: disabled in Lobby, normal in Slot and
        /// BonusLevel. Boot, Login and other states publish nothing.
        /// </summary>
        private GameState CurrentGameState
        {
            get { return _currentGameState; }
            set
            {
                _currentGameState = value;

                switch (_currentGameState)
                {
                    case GameState.Boot:
                        break;
                    case GameState.Login:
                        break;
                    case GameState.Lobby:
                        Publish(new ChangeBackBtnStateTopBarPayload(ButtonState.Disabled));
                        break;
                    case GameState.Slot:
                        Publish(new ChangeBackBtnStateTopBarPayload(ButtonState.Normal));
                        break;
                    case GameState.BonusLevel:
                        Publish(new ChangeBackBtnStateTopBarPayload(ButtonState.Normal));
                        break;
                }
            }
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Reads the fade duration once from configuration under the "SceneTransitionFade" key.
        /// ShowLoadingScreen waits for double this value and HideLoadingScreen for a single one.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            IConfigurationManager configManager = Resolve<IConfigurationManager>();
            AnimationTimeParameters animationTimes = configManager.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;
            _fadeTime = animationTimes.AnimationTimesByName["SceneTransitionFade"];
        }

        public override void Subscribe()
        {
            base.Subscribe();

            Subscribe<TransitToAppStorePagePayload>(TransitToAppStorePage);
            Subscribe<GameTransitionPayload>(DoTransition);
            Subscribe<AdditiveSceneLoadPayload>(OnAdditiveSceneLoadPayload);
            Subscribe<AdminPanelHardwareBackPayload>(OnAdminPanelHardwareBack);
            Subscribe<AdminPanelHardwareMenuPayload>(OnAdminPanelHardwareMenu);
            Subscribe<TopBarLevelUpPayload>(OnTopBarLevelUp);
        }

        /// <summary>
        /// Only the Tools and Sales ids load a scene; any other id is ignored.
        /// </summary>
        private void OnAdditiveSceneLoadPayload(AdditiveSceneLoadPayload additiveSceneLoadPayload)
        {
            switch (additiveSceneLoadPayload.AdditiveSceneType)
            {
                case ResourceBundleId.Tools:
                    LoadToolsScene();
                    break;
                case ResourceBundleId.Sales:
                    LoadSalesScene();
                    break;
            }
        }

        private void OnTopBarLevelUp(TopBarLevelUpPayload obj)
        {
            // Stores one less than the new level; for example, NewLevel 5 is stored as 4.
            _userLevel = obj.NewLevel - 1;
        }

        #endregion

        #region Transitions

        #region StoreSaleManager Navigation

        /// <summary>
        /// Opens the app store: the app's own page for an update, the rate-us page for a review.
        /// </summary>
        private void TransitToAppStorePage(TransitToAppStorePagePayload transitToAppStorePagePayload)
        {
            string url;
            // The app-page action builds the URL from the constant prefix and the bundle
            // identifier. Any other action reads the "rate_us" URL from remote configuration. A
            // null or empty result opens nothing.
            if (transitToAppStorePagePayload.Action == TransitToAppStorePagePayload.AppStoreAction.AppPage)
            {
                url = AppStorePageUrlPrefix + Application.bundleIdentifier;
            }
            else
            {
                IConfigurationManager configManager = Resolve<IConfigurationManager>();
                url = configManager.ConfigurationData.RemoteAppDataConfig.Urls.UrlsByName("rate_us");
            }

            if (!url.IsNullOrEmpty())
            {
                Application.OpenURL(url);
            }
        }

        #endregion

        #region Main Navigation

        private void DoTransition(GameTransitionPayload gameTransitionPayload)
        {
            // Machine id -3 does not change the main scene. It only requests the sales scene, and
            // the current scene stays active.
            if (gameTransitionPayload.MachineId == -3)
            {
                OnAdditiveSceneLoadPayload(new AdditiveSceneLoadPayload(ResourceBundleId.Sales));
                return;
            }

            // The current scene is hidden before the state method runs. TransitToSlot shows it
            // again if the machine lookup fails; otherwise StartTransition destroys it. States not
            // listed in the switch, such as Boot, start nothing.
            if (_currentScene != null)
            {
                _currentScene.SetActive(false);
            }

            switch (gameTransitionPayload.State)
            {
                case GameState.Login:
                    TransitToLogin(gameTransitionPayload);
                    break;
                case GameState.Lobby:
                    TransitToLobby(gameTransitionPayload.LoaderType, gameTransitionPayload.IsWithFade);
                    break;
                case GameState.Slot:
                    TransitToSlot(gameTransitionPayload.LoaderType, gameTransitionPayload.IsWithFade, gameTransitionPayload.MachineId);
                    break;
                case GameState.BonusLevel:
                    TransitToBonusLevel(gameTransitionPayload.LoaderType, gameTransitionPayload.IsWithFade, gameTransitionPayload.MachineId);
                    break;
                case GameState.Back:
                    TransitBack(gameTransitionPayload.LoaderType, gameTransitionPayload.IsWithFade);
                    break;
            }
        }

        private void TransitToLogin(GameTransitionPayload gameTransitionPayload)
        {
            if (_isLoadInProgress)
            {
                return;
            }

            Publish(new ChangeVisibilityTopBarPayload(false));
            Publish(new CommonSoundActionPayload(CommonSoundActionEventType.StopAllSoundFx));
            Publish(new CommonSoundActionPayload(CommonSoundActionEventType.StopAllMusic));

            // Destroying the tools root and clearing the flag makes the next lobby or slot
            // transition load the tools scene again.
            if (_isToolsSceneLoaded)
            {
                GameObject toolsScene = GameObject.Find(ToolsSceneName);
                Destroy(toolsScene);

                _isToolsSceneLoaded = false;
            }

            IConfigurationManager configManager = Resolve<IConfigurationManager>();
            string loginSceneName = configManager.ConfigurationData.AppGameParameters.LoginSceneName;
            StartCoroutine(MakeTransition(loginSceneName, GameState.Login, gameTransitionPayload.LoaderType, gameTransitionPayload.IsWithFade));
        }

        private void TransitToLobby(LoaderType loaderType, bool fade)
        {
            if (_isLoadInProgress)
            {
                return;
            }

            IConfigurationManager configManager = Resolve<IConfigurationManager>();
            string lobbySceneName = configManager.ConfigurationData.AppGameParameters.LobbySceneName;

            // StartCoroutine runs MakeTransition, and through it ShowLoadingScreen, up to their
            // first yield at once. So _isLoadInProgress is already true when the sound payloads
            // below are published.
            StartCoroutine(MakeTransition(lobbySceneName, GameState.Lobby, loaderType, fade));
            Publish(new CommonSoundActionPayload(CommonSoundActionEventType.StopAllSoundFx));
            Publish(new CommonSoundActionPayload(CommonSoundActionEventType.StopAllMusic));
            Publish(new GeneralPlaySoundPayload("back_to_lobby", true));
            LoadToolsScene();
        }

        private void LoadToolsScene()
        {
            if (!_isToolsSceneLoaded)
            {
                _isToolsSceneLoaded = true;
                Application.LoadLevelAdditiveAsync(ToolsSceneName);
            }
        }

        private void LoadSalesScene()
        {
            if (!_isSalesSceneLoaded)
            {
                _isSalesSceneLoaded = true;
                Application.LoadLevelAdditiveAsync(SalesSceneName);
            }
        }

        private void TransitToSlot(LoaderType loaderType, bool fade, int machineId)
        {
            if (_isLoadInProgress)
            {
                return;
            }

            LoadToolsScene();

            IConfigurationManager configManager = Resolve<IConfigurationManager>();
            SlotMachine slotMachine = configManager.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(machineId);

            // When the server id has no machine and a scene is loaded, the hidden scene is shown
            // again and an error is logged and shown. No transition starts in that case.
            if (slotMachine == null && _currentScene != null)
            {
                _currentScene.SetActive(true);
                
                LogHelper.LogError(LogOperationType.SceneTransition,
                    string.Format("Scene transition to machineId {0} failed! (could not load SlotMachine Object of id {0})", machineId),
                    LogTarget.Console | LogTarget.File);

                Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong", 
                    "(1006)",
                    "Don’t worry, please try back later.", "OK"));

                return;
            }

            string slotSceneName = slotMachine.SlotSceneName;

            StartCoroutine(MakeTransition(slotSceneName, GameState.Slot, loaderType, fade));
            // Recorded after the transition starts. TransitBack and TransitionOnError use it to
            // return from a bonus level to this machine.
            _currentMachineId = machineId;
        }

        private void TransitToBonusLevel(LoaderType loaderType, bool fade, int machineId)
        {
            if (_isLoadInProgress)
            {
                return;
            }

            IConfigurationManager configManager = Resolve<IConfigurationManager>();
            SlotMachine slotMachine = configManager.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(machineId);
            // Uses the bonus scene of the given machine without updating _currentMachineId. Going
            // back from the bonus level therefore returns to the machine of the last slot
            // transition.
            string slotSceneName = slotMachine.BonusSceneName;

            StartCoroutine(MakeTransition(slotSceneName, GameState.BonusLevel, loaderType, fade));
        }

        #endregion

        #region Transit Back

        /// <summary>
        /// Checks run in order. During a purchase the press is ignored. During a bundle request the
        /// download stops, the loader hides and background music resumes. An open dialog is
        /// dismissed. Otherwise, when no load runs, the default state, Login and Lobby show the
        /// exit dialog, and every other state forwards a Back hardware input.
        /// </summary>
        private void OnHardwareBack()
        {
            IGameManager gameManager = Resolve<IGameManager>();

            if (gameManager.IsPurchaseInProgress)
            {
                return;
            }

            IBundleManager bundleManager = Resolve<IBundleManager>();

            if (bundleManager.IsRequestReceived)
            {
                bundleManager.StopCurrentDownload(false);

                Publish(new ShowLoaderPayload(LoaderType.All, false, true));
                Publish(new SlotMachinePlayMusicPayload("background", true, true));
            }
            else if (gameManager.IsDisplayingDialog)
            {
                Publish(new HardwareBackDismissDialogPayload());
            }
            else if (!_isLoadInProgress)
            {
                if (CurrentGameState == default(GameState) || CurrentGameState == GameState.Login || CurrentGameState == GameState.Lobby)
                {
                    Publish<BaseOpenDialogPayload>(new ExitGameOpenDialogPayload(DialogPriority.Normal));
                }
                else
                {
                    Publish(new HardwareInputPayload(HardwareButton.Back));
                }
            }
        }

        private void OnHardwareMenu()
        {
            // The menu dialog opens in every state except Login.
            if (CurrentGameState != GameState.Login)
            {
                Publish<BaseOpenDialogPayload>(new MenuOpenDialogPayload(DialogPriority.High));
            }
        }

        private void TransitBack(LoaderType loaderType, bool fade)
        {
            // The flag is set in every state, including Boot, Login and Lobby, where nothing is
            // published. Further back requests are then ignored until a transition finishes and
            // resets it.
            if (!_isTransitBackInProgress)
            {
                _isTransitBackInProgress = true;

                switch (CurrentGameState)
                {
                    case GameState.Boot:
                        break;
                    case GameState.Login:
                        break;
                    case GameState.Lobby:
                        break;
                    case GameState.Slot:
                        Publish(new TransitionToLobbyPayload(loaderType, fade));
                        break;
                    case GameState.BonusLevel:
                        // Going back from a bonus level targets the slot machine stored in
                        // _currentMachineId.
                        Publish(new TransitionToSlotPayload(_currentMachineId, loaderType, fade));
                        break;
                }
            }
        }

        /// <summary>
        /// The admin panel payloads reuse the handlers for the Escape and Menu keys.
        /// </summary>
        private void OnAdminPanelHardwareBack(AdminPanelHardwareBackPayload adminPanelHardwareBackPayload)
        {
            OnHardwareBack();
        }

        private void OnAdminPanelHardwareMenu(AdminPanelHardwareMenuPayload adminPanelHardwareMenuPayload)
        {
            OnHardwareMenu();
        }

        #endregion

        #endregion

        #region Update

        protected void Update()
        {
            // Key releases are polled every frame; Escape counts as hardware back.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnHardwareBack();
            }
            else if (Input.GetKeyUp(KeyCode.Menu))
            {
                OnHardwareMenu();
            }
        }

        protected void FixedUpdate()
        {
            if (!_isLoadInProgress)
            {
                return;
            }

            // Time.deltaTime inside FixedUpdate is the fixed step. With a 0.02 s step and
            // _progressUpdateTime of 1, a report goes out about every 50 steps.
            _progressUpdateCurrentTime += Time.deltaTime;

            // The timer keeps running while the operation is missing or done. The first report of
            // a new load can therefore be published right away.
            if (_asyncOperation == null || _asyncOperation.isDone)
            {
                return;
            }

            if (_progressUpdateCurrentTime >= _progressUpdateTime)
            {
                Publish(new UpdateLoaderProgressPayload(_asyncOperation.progress, ProgressSource.Transition));
                LogHelper.Log(LogOperationType.Trace, "Loading progress: " + _asyncOperation.progress, LogTarget.Console);

                // Resetting to zero rather than subtracting drops any overshoot; the next report
                // comes a full interval later.
                _progressUpdateCurrentTime = 0;
            }
        } 

        #endregion

        #region Coroutines

        /// <summary>
        /// The timeout handler is subscribed before the request is published. The loader must be
        /// fully shown before StartTransition destroys the current scene.
        /// </summary>
        private IEnumerator MakeTransition(string toScene, GameState toGameState, LoaderType loaderType, bool isWithFade)
        {
            //---- Timeout handling ----
            Subscribe<TimeoutRequestExecution>(OnSceneTransitionTimeout);
            _sceneTransitionTimeout = new SceneTransitionTimeoutRequest(toGameState, SceneTransitionTimeoutSecs);
            Publish(_sceneTransitionTimeout);

            //---- Scene transition ----
            yield return StartCoroutine(ShowLoadingScreen(loaderType, isWithFade));
            yield return StartCoroutine(StartTransition(toScene, toGameState));
        }

        private void OnSceneTransitionTimeout(TimeoutRequestExecution timeoutRequestExecution)
        {
            // Reference comparison lets executions of other timeout requests, and of this
            // transition's request after FinishTransition has dropped it, pass without effect.
            if (!ReferenceEquals(timeoutRequestExecution.TimeoutRequest, _sceneTransitionTimeout))
            {
                return;
            }

            Unsubscribe<TimeoutRequestExecution>(OnSceneTransitionTimeout);

            // Only SceneTransitionTimeoutRequest instances are assigned to this field, so the cast
            // gives the state the transition was heading to.
            GameState toGameState = ((SceneTransitionTimeoutRequest)_sceneTransitionTimeout).ToGameState;

            LogHelper.LogError(LogOperationType.SceneTransition, 
                string.Format("Scene transition to game state {0} timed out! (From game state {1})", toGameState, CurrentGameState),
                LogTarget.Console | LogTarget.File);

            TransitionOnError(toGameState);
            _sceneTransitionTimeout = null;
        }

        private IEnumerator StartTransition(string targetScene, GameState toGameState)
        {
            LogHelper.Log(LogOperationType.SceneTransition, 
                string.Format("Transiting to: {0}", targetScene),
                LogTarget.Console | LogTarget.File);

            // Set again here in case ShowLoadingScreen's flag was cleared while the loader was
            // fading in.
            _isLoadInProgress = true;

            Destroy(_currentScene);
            _currentScene = null;

            // Destroy takes effect at the end of the frame. Waiting lets the old scene go before
            // UnloadUnusedAssets runs, so its assets can be freed before the next scene loads.
            yield return new WaitForEndOfFrame();

            yield return Resources.UnloadUnusedAssets();

            yield return new WaitForEndOfFrame();

            // The scene loads additively, so the persistent objects stay in place.
            _asyncOperation = Application.LoadLevelAdditiveAsync(targetScene);
            yield return _asyncOperation;

            Publish(new UpdateLoaderProgressPayload(1f, ProgressSource.Transition));

            // The new scene's root must carry the scene's name. If no root is found, Initialize in
            // FinishTransition fails, and outside Login that failure starts error recovery.
            _currentScene = GameObject.Find(targetScene);

            yield return StartCoroutine(FinishTransition(targetScene, toGameState));
        }

        private IEnumerator FinishTransition(string targetScene, GameState toGameState)
        {
            SceneManagerBase sceneComponent;
            bool isTransitionFailed = false;

            // The Login path clears the load flag before Initialize. It has no exception handling
            // and does not hide the loader here.
            if (toGameState == GameState.Login)
            {
                _isLoadInProgress = false;

                sceneComponent = _currentScene.GetComponent<SceneManagerBase>();
                sceneComponent.Initialize();

                _isTransitBackInProgress = false;
                
                CurrentGameState = GameState.Login;
                
                Publish(new SceneInitCompletePayload(CurrentGameState));
            }
            else
            {
                try
                {
                    // Initialize runs before CurrentGameState changes, so a failure leaves the
                    // previous state in place for the error log and the recovery choice.
                    sceneComponent = _currentScene.GetComponent<SceneManagerBase>();
                    sceneComponent.Initialize();

                    CurrentGameState = toGameState;

                    Publish(new SceneInitCompletePayload(CurrentGameState));
                }
                catch (System.Exception exception)
                {
                    isTransitionFailed = true;

                    LogHelper.LogException(LogOperationType.SceneTransition, 
                        string.Format("Scene transition to {0} failed! (From game state {1}, to game state {2})", targetScene, CurrentGameState, toGameState),
                        exception,
                        LogTarget.Console | LogTarget.File);
                    
                    TransitionOnError(toGameState);
                }
                finally
                {
                    Publish(new ChangeVisibilityTopBarPayload(true));
                    Publish(new UpdateButtonsStatePayload(true));
                    _isTransitBackInProgress = false;

                    IGameManager gameManager = Resolve<IGameManager>();

                    // A positive bonus win takes priority: the return-from-bonus payload is
                    // published and the level-up dialog is skipped, even on a slot transition.
                    bool isReturningFromSlotMachine = gameManager.TotalBonusLevelWin > 0;

                    if (isReturningFromSlotMachine)
                    {
                        Publish(new ReturnedFromBonusLevelPayload(LoaderType.ProgressBar, false));
                    }
                    else if (toGameState == GameState.Slot && gameManager.LevelUpObj != null)
                    {
                        Publish<BaseOpenDialogPayload>(new LevelUpOpenDialogPayload(gameManager.LevelUpObj, DialogPriority.Normal));
                    }
                }

                // After a failure the loader stays up, because TransitionOnError has already
                // started the fallback transition that will hide it.
                if (!isTransitionFailed)
                {
                    // Hide loader and wait for it to close
                    yield return StartCoroutine(HideLoadingScreen());
                }
            }

            // Publishes the armed request a second time, then drops the reference and the
            // subscription. A later execution of that request is then ignored.
            if (_sceneTransitionTimeout != null)
            {
                Publish(_sceneTransitionTimeout);
                _sceneTransitionTimeout = null;
                Unsubscribe<TimeoutRequestExecution>(OnSceneTransitionTimeout);
            }

            if (_isRecoveringFromError)
            {
                _isRecoveringFromError = false;
                Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong", "(1006)", 
                    "Don’t worry, please try back later.", "OK"));
            }
        }

        /// <summary>
        /// If a transition error occured, tries to transit back to a safe scene.
        /// </summary>
        private void TransitionOnError(GameState toGameState)
        {
            // Shows the progress-bar loader. It also clears _isLoadInProgress so the TransitTo
            // guards let the fallback through, and marks recovery so an error dialog is shown.
            Publish(new ShowLoaderPayload(LoaderType.ProgressBar, true, false));

            _isLoadInProgress = false;
            _isRecoveringFromError = true;

            // Fallbacks step back one level: Lobby goes to Login, Slot to Lobby, BonusLevel to the
            // slot of _currentMachineId, and any other state to Login. DoTransition is called
            // directly rather than through a published payload.
            switch (toGameState)
            {
                case GameState.Lobby:
                    DoTransition(new GameTransitionPayload(GameState.Login, -100, -1, LoaderType.ProgressBar, true));
                    break;
                case GameState.Slot:
                    DoTransition(new GameTransitionPayload(GameState.Lobby, -100, -1, LoaderType.ProgressBar, true));
                    break;
                case GameState.BonusLevel:
                    DoTransition(new GameTransitionPayload(GameState.Slot, _currentMachineId, -1, LoaderType.ProgressBar, true));
                    break;
                default:
                    DoTransition(new GameTransitionPayload(GameState.Login, -100, -1, LoaderType.ProgressBar, true));
                    break;
            }
        }

        private IEnumerator ShowLoadingScreen(LoaderType loaderType, bool isWithFade)
        {
            _isLoadInProgress = true;

            Publish(new ShowLoaderPayload(loaderType, true, isWithFade));

            if (isWithFade)
            {
                // With fading, the wait is double the fade time; a fade time of 0.5 gives a 1 s
                // wait. Without fading, one frame passes.
                yield return new WaitForSeconds(_fadeTime * 2);
            }
            else
            {
                yield return null;
            }
        }

        private IEnumerator HideLoadingScreen()
        {
            // The load flag clears as the hide starts, but the back flag clears only after one
            // fade time. Back transitions stay blocked until the loader has faded out.
            _isLoadInProgress = false;

            Publish(new ShowLoaderPayload(LoaderType.All, false, true));

            yield return new WaitForSeconds(_fadeTime);

            _isTransitBackInProgress = false;
        }

        #endregion
    }
}
