/*
 * Runs the lobby scene: it builds the paged machine carousel, drives its arrow buttons, and reacts
 * to gift spins, billing readiness and application pauses. Awake caches the background's shared
 * material, reads the page-blend time and creates the arrow commands. Start launches the
 * SetupLobbyPages coroutine, which instantiates one page per six machine slots over several
 * frames, hands the pages to the ScrollView and sets _isLobbyInitialized. The initial purchase
 * dialog needs both that flag and the billing flag, so it is attempted from whichever of the two
 * events arrives last. Awake and LoadGiftSpinsComponent both write the background tint.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using UnityEngine;
using System.Collections;

using System;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;

namespace cyreno.SlotsClub.Assets.Lobby.Scripts
{
    public class LobbyManager : SceneManagerBase
    {
        private const int MachinesPerPage = 6;
        /// <summary>
        /// Equals 86400 seconds. NeedShowTimeZoneIssue uses it as its threshold.
        /// </summary>
        private const int SecondsInOneDay = 60*60*24; //24h
        private const string ShaderPropBlend = "_Blend";
        private const string ShaderPropMainTexture = "_MainTex";
        private const string ShaderPropTexture2 = "_Texture2";
        private const string ShaderPropTint = "_Color";
        private const string GiftSpinsComponent = "GiftSpinsLobby";
        /// <summary>
        /// PlayerPrefs key holding the seconds value written by SaveLastTimeZoneIssueWasShown.
        /// </summary>
        private const string LastTimeZoneIssueShowedKey = "LastTimeZoneIssueShowed";
        /// <summary>
        /// Key in the user's StateDictionary. While it is absent, the player counts as visiting the
        /// lobby for the first time. SetupLobbyPages adds it once the pages are built.
        /// </summary>
        private const string FirstTimeInLobbyKey = "LobbyManager.IsFirstTimeInLobbyKey";

        //DASHBOARD
        public GameObject Background;
        public Collider LeftArrowButton;
        public Collider RightArrowButton;
        public GameObject LobbyPagePrefab;

        public ScrollView ScrollView;
        public ScrollerIndicator Indicator;
        /// <summary>
        /// Zero until SetupLobbyPages finishes. The right arrow and the page indicator both depend
        /// on it.
        /// </summary>
        public int NumberOfPages { get; private set; }
        private int _currentPage;
        /// <summary>
        /// Set only by LoadGiftSpinsComponent, so the gift-spins overlay is instantiated at most
        /// once per scene.
        /// </summary>
        private bool _isGiftSpinsLoaded;
        private bool _isBgChanging;
        private bool _isBillingInitialized;
        private float _blendProgress;
        private float _timer;
        private float _blendAnimTimeSecs;
        private Renderer _bgRenderer;
        private Material _bgMaterial;
        private IList<GameObject> _pages;
        private IDelegateCommand _leftArrowButtonCommand;
        private IDelegateCommand _rightArrowButtonCommand;
        /// <summary>
        /// Set at the end of SetupLobbyPages. OpenInitialPurchaseDialog requires it together with
        /// _isBillingInitialized.
        /// </summary>
        private bool _isLobbyInitialized;
        //DASHBOARD

        protected override void Awake()
        {
            base.Awake();

            _bgRenderer = Background.GetComponent<Renderer>();
            // sharedMaterial is the material asset itself, so any tint or texture set on it
            // affects every renderer that uses it.
            _bgMaterial = _bgRenderer.sharedMaterial;

            // Resets the tint to white, because LoadGiftSpinsComponent greys out this same shared
            // material.
            _bgMaterial.SetColor(ShaderPropTint, new Color(1.0f, 1.0f, 1.0f));

            var configManager = Resolve<IConfigurationManager>();
            var animTimeParams = configManager.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;

            // The dictionary indexer throws KeyNotFoundException if the configuration lacks this
            // entry.
            _blendAnimTimeSecs = animTimeParams.AnimationTimesByName["LobbyPageBlend"];

            // The enabled state of both arrow commands is recomputed in OnScrollViewPageChanged.
            _leftArrowButtonCommand = LeftArrowButton.gameObject.CreateButtonCommand(OnLeftArrowButton,
                SceneTextureContainers.GenericAssets);

            _rightArrowButtonCommand = RightArrowButton.gameObject.CreateButtonCommand(OnRightArrowButton,
                SceneTextureContainers.GenericAssets);

            LogMetrics();
        }

        /// <summary>
        /// Logs the first-time lobby event only for a new player whose state lacks
        /// FirstTimeInLobbyKey. It runs in Awake, before SetupLobbyPages adds that key, so it fires
        /// on the first visit.
        /// </summary>
        void LogMetrics()
        {
            var userData = Resolve<IUserData>();

            if (userData.IsNewPlayer)
            {
                bool isFirstTimeInLobby = !userData.StateDictionary.ContainsKey(FirstTimeInLobbyKey);
                if (isFirstTimeInLobby)
                {
                    LogHelper.LogMixPanelEvent(MixPanelEvent.FTU_ENTER_LOBBY);
                }
            }
        }

        public override void Subscribe()
        {
            base.Subscribe();

            Subscribe<GiftSpinsUpdatedPayload>(OnNewGiftSpinsEvent);
            Subscribe<BillingEngineInitializedPayload>(OnBillingEngineInitialized);
            Subscribe<TransitionToSlotPayload>(OnTransitionToSlotPayload);
        }

        /// <summary>
        /// Stores the page so that SetupInitialPageNumber can restore it when the player comes back
        /// to the lobby.
        /// </summary>
        private void OnTransitionToSlotPayload(TransitionToSlotPayload transitionToSlotPayload)
        {
            var gameManager = Resolve<IGameManager>();
            gameManager.LastLobbyPage = _currentPage;
        }

        protected override void Start()
        {
            base.Start();
            // Page building runs as a coroutine that yields after each page, so instantiation is
            // spread across frames.
            StartCoroutine(SetupLobbyPages());

            var userData = Resolve<IUserData>();
            // Gift spins already present at start load the overlay at once. Otherwise,
            // OnNewGiftSpinsEvent loads it when a positive count arrives.
            if (userData.BasicUserData.GiftSpins > 0)
            {
                LoadGiftSpinsComponent();
            }

            var userMetricData = Resolve<IMetricsData>();
            // Clears the machine-click metrics so that values from an earlier click do not carry
            // over.
            userMetricData.MachineClickedTrigger = String.Empty;
            userMetricData.MachineFsName = String.Empty;
            userMetricData.MachineFsUnlockLevel = 0;
            userMetricData.MachineClickedIsFeatured = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Paired with the removal in OnDisable, so repeated enable and disable cycles never
            // attach the handler twice.
            ScrollView.OnScrollViewPageChanged += OnScrollViewPageChanged;
            Publish(new SidePanelSwitchPayload(GameState.Lobby));
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ScrollView.OnScrollViewPageChanged -= OnScrollViewPageChanged;
        }

        private void SaveLastTimeZoneIssueWasShown()
        {
            var lastTime = DateTimeToUnixTimeStamp(DateTime.Now);
            PlayerPrefs.SetInt(LastTimeZoneIssueShowedKey, lastTime);
        }

        /// <summary>
        /// DateTime(1970,1,1) has an unspecified Kind, which ToLocalTime treats as UTC. The
        /// difference from local now is therefore roughly Unix seconds, floored and cast to Int32.
        /// </summary>
        private int DateTimeToUnixTimeStamp(DateTime dateTime)
        {
            return (Int32)Math.Floor((dateTime - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds);
        }

        /// <summary>
        /// PlayerPrefs.GetInt returns 0 for a missing key, so before any save the difference is the
        /// whole timestamp and the result is true. Example: stored 1000 and now 90000 give a
        /// difference of 89000, which is above 86400, so the result is true. Abs also makes a clock
        /// moved back by more than a day return true.
        /// </summary>
        private bool NeedShowTimeZoneIssue()
        {
            int wasShown = PlayerPrefs.GetInt(LastTimeZoneIssueShowedKey);
            int timeInSec = DateTimeToUnixTimeStamp(DateTime.Now);
            int timeDiff = Math.Abs(timeInSec - wasShown);

            return timeDiff > SecondsInOneDay;
        }

        private void OnRightArrowButton()
        {
            ScrollView.ToNextPage();
        }

        private void OnLeftArrowButton()
        {
            ScrollView.ToPreviousPage();
        }

        private void OnNewGiftSpinsEvent(GiftSpinsUpdatedPayload giftSpinsUpdatedPayload)
        {
            //gift spins may be updated many times after slot machine round, so load the component once.
            if (!_isGiftSpinsLoaded && giftSpinsUpdatedPayload.GiftSpinsCount > 0)
            {
                LoadGiftSpinsComponent();
            }
        }

        #region Creative

        public override void Initialize()
        {

        }

        /// <summary>
        /// Walks the local slot array in steps of six. For example, 14 entries give i = 0, 6 and
        /// 12, which are pages 1 to 3 covering orders 1–6, 7–12 and 13–18. A page with an active
        /// machine is built normally and can update lastActivePage; a page without one becomes a
        /// coming-soon page with its special frame hidden.
        /// </summary>
        private IEnumerator SetupLobbyPages()
        {
            _pages = new List<GameObject>();
            var configManager = Resolve<IConfigurationManager>();
            var slotMachinesLocalData = configManager.ConfigurationData.AppGameParameters.SlotMachinesData;
            var lobbyData = Resolve<ILobbyData>();

            var lastActivePage = 1;

            for (int i = 0, pageNumber = 1; i < slotMachinesLocalData.SlotMachineArr.Length; i += MachinesPerPage, pageNumber++)
            {
                bool isMachinesPageNeeded = IsMachinesPageNeeded(lobbyData, slotMachinesLocalData, i);
                if (!isMachinesPageNeeded)
                {
                    // Building stops at the first page with no visible machine, so no later page
                    // is built even if it would qualify.
                    break;
                }

                GameObject currentPage = (GameObject)Instantiate(LobbyPagePrefab);
                var currentPageComponent = currentPage.GetComponent<LobbyPageObject>();
                // Each page stays inactive until every page exists. All pages are then activated
                // together before they are handed to the ScrollView.
                currentPage.SetActive(false);
                var initialMachineOrder = i + 1;
                bool isPageActive = IsMachinesPageActive(lobbyData, slotMachinesLocalData, i);
                if (isPageActive)
                {
                    bool isSomeMachineActive = currentPageComponent.InitPage(initialMachineOrder);
                    if (isSomeMachineActive)
                    {
                        lastActivePage = pageNumber;
                    }
                }
                else
                {
                    currentPageComponent.InitComingSoonPage(pageNumber, initialMachineOrder);
                    currentPageComponent.SpecialSlotFrame.gameObject.SetActive(false);
                }

                currentPage.transform.parent = ScrollView.Content;
                _pages.Add(currentPage);
                yield return new WaitForEndOfFrame();
            }
            NumberOfPages = _pages.Count;

            var pagesToScroll = new List<GameObject>();
            foreach (var page in _pages)
            {
                pagesToScroll.Add(page);
                page.SetActive(true);
            }

            // Returns a zero-based index. FirstTimeInLobbyKey is added only further down, so on a
            // first visit this uses the last active page.
            int initialPageNumber = SetupInitialPageNumber(lastActivePage);
            ScrollView.MakePaged(pagesToScroll.ToArray(), initialPageNumber);
            Indicator.InitializeScrollerIndicator(NumberOfPages, initialPageNumber);
            // The handler reads ScrollView.CurrentPage, not the event argument. This call sets the
            // arrow states for the starting page.
            OnScrollViewPageChanged(ScrollView, new GenericEventArgs<int>(0));
            SetLastLobbyPageNumber();

            Publish(new LobbyPagesInitComplete(NumberOfPages));

            _isLobbyInitialized = true;
            var userData = Resolve<IUserData>();
            // Checked before the key is added, so this flag stays true for the rest of the first
            // visit.
            bool firstTimeInLobby = !userData.StateDictionary.ContainsKey(FirstTimeInLobbyKey);

            if (firstTimeInLobby)
            {
                userData.StateDictionary.Add(FirstTimeInLobbyKey, true);
            }

            // One of two callers. OnBillingEngineInitialized is the other, and the dialog opens
            // from whichever call finds both flags set.
            OpenInitialPurchaseDialog();
            CheckIfNewMachineWasAdded(userData.IsNewPlayer, firstTimeInLobby);
        }

        /// <summary>
        /// Sends the new-machine check only for a player who is not new but is on a first lobby
        /// visit according to StateDictionary.
        /// </summary>
        private void CheckIfNewMachineWasAdded(bool isNewUser, bool isFirstTimeInLobby)
        {
            if (!isNewUser)
            {
                if (isFirstTimeInLobby)
                {
                    NewMachineAddedNetCommand.CheckNewMachineAdded();
                }
            }
        }

        /// <summary>
        /// On a first visit, returns lastActivePage minus one; for example, page 3 gives index 2.
        /// On later visits it returns the page stored by OnTransitionToSlotPayload instead.
        /// </summary>
        private int SetupInitialPageNumber(int lastActivePage)
        {
            var userData = Resolve<IUserData>();
            var initialPageNumber = lastActivePage - 1;
            bool visitedLobbyBefore = userData.StateDictionary.ContainsKey(FirstTimeInLobbyKey);
            if (visitedLobbyBefore)
            {
                var gameManager = Resolve<IGameManager>();
                initialPageNumber = gameManager.LastLobbyPage;
            }

            return initialPageNumber;
        }

        private void SetLastLobbyPageNumber()
        {
        }

        /// <summary>
        /// Checks orders initialOrder+1 to initialOrder+6, capped by lobbyData.Machines.Count. For
        /// example, initialOrder 6 with 8 machines checks only orders 7 and 8. Returns true as soon
        /// as one of them has local configuration marked visible.
        /// </summary>
        private bool IsMachinesPageNeeded(ILobbyData lobbyData, SlotMachinesData slotMachinesLocalData, int initialOrder)
        {
            for (int i = initialOrder; i < initialOrder + MachinesPerPage && i < lobbyData.Machines.Count; i++)
            {
                var machine = lobbyData.GetMachineByOrderNumber(i + 1);
                if (machine == null)
                {
                    continue;
                }

                var localData = slotMachinesLocalData.SlotMachineByServerId(machine.Id);
                if (localData != null && localData.IsVisible)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same range as IsMachinesPageNeeded but needs only the server-side IsActive
        /// flag, without any local configuration.
        /// </summary>
        private bool IsMachinesPageActive(ILobbyData lobbyData, SlotMachinesData slotMachinesLocalData, int initialOrder)
        {
            for (int i = initialOrder; i < initialOrder + MachinesPerPage && i < lobbyData.Machines.Count; i++)
            {
                var machine = lobbyData.GetMachineByOrderNumber(i + 1);
                if (machine == null)
                {
                    continue;
                }

                if (machine.IsActive)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Instantiates the overlay 12 units further along z than the manager and parents it to the
        /// manager. It then greys the shared background material to half brightness and sets the
        /// flag that stops a second load.
        /// </summary>
        private void LoadGiftSpinsComponent()
        {
            var roomAssetReference = Resources.Load<GameObject>("Prefabs/" + GiftSpinsComponent);
            var giftSpinsObject = (GameObject)Instantiate(roomAssetReference,
                transform.position + new Vector3(0, 0, 12), transform.rotation);
            giftSpinsObject.transform.parent = gameObject.transform;

            _bgMaterial.SetColor(ShaderPropTint, new Color(0.5f, 0.5f, 0.5f));
            _isGiftSpinsLoaded = true;
        }

        #endregion Creative

        /// <summary>
        /// If billing failed to initialize, the flag stays false and the purchase dialog is never
        /// opened.
        /// </summary>
        private void OnBillingEngineInitialized(BillingEngineInitializedPayload billingEngineInitializedPayload)
        {
            _isBillingInitialized = billingEngineInitializedPayload.IsInitializedSuccesfully;
            OpenInitialPurchaseDialog();
        }

        /// <summary>
        /// Sets the game manager's opened flag before checking the popup setting. Once both init
        /// flags are true, this therefore runs only once, even when the remote configuration
        /// disables the popup.
        /// </summary>
        private void OpenInitialPurchaseDialog()
        {
            var gameManager = Resolve<IGameManager>();
            var alreadyOpened = gameManager.IsInitialPurchaseDialogOpened;
            if (_isBillingInitialized && _isLobbyInitialized && !alreadyOpened)
            {
                gameManager.IsInitialPurchaseDialogOpened = true;
                var configurationManager = Resolve<IConfigurationManager>();
                if (configurationManager.ConfigurationData.RemoteAppDataConfig.IsPopupBuyDialog)
                {
                    var metrics = Resolve<IMetricsData>();
                    metrics.BuyDialogTrigger = "Lobby Pop Up";
                    metrics.BuyDialogInitialTrigger = "Lobby Pop Up";
                    Publish(new BuyButtonPayload());
                }
            }
        }

        /// <summary>
        /// Publishes the lobby music payload with one set of arguments on pause and another on
        /// resume. The resume payload uses a 1000 ms fade and volume 0.2.
        /// </summary>
        protected void OnApplicationPause(bool isPaused)
        {
            if (isPaused == true)
            {
                Publish(new LobbyPlayMusicPayload("lobby_background", false, false, 1000u, 1f));
            }
            else
            {
                Publish(new LobbyPlayMusicPayload("lobby_background", true, true, fadeMillis: 1000, volume: 0.2f));
            }
        }

        /// <summary>
        /// Only the first texture is applied, so the array must hold at least one element.
        /// </summary>
        public void SetLobbyRoomTextures(Texture[] textures)
        {
            _bgMaterial.SetTexture(ShaderPropMainTexture, textures[0]);
        }

        /// <summary>
        /// Left is enabled after page 0, and right before the last page. With 3 pages, page 0 gives
        /// left off and right on, and page 2 gives left on and right off.
        /// </summary>
        private void OnScrollViewPageChanged(object sender, GenericEventArgs<int> e)
        {
            _leftArrowButtonCommand.IsEnabled = ScrollView.CurrentPage > 0;
            _rightArrowButtonCommand.IsEnabled = ScrollView.CurrentPage < NumberOfPages - 1;
        }
    }
}
