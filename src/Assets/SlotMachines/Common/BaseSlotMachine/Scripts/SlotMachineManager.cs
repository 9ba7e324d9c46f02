/*
 * Runs one slot machine scene's spin cycle over a publish/subscribe bus. A start-spin payload
 * either deducts the bet and sends a spin request, or, during free spins, pulls the next queued
 * result after a delay. The SpinResultObj that arrives is stored and republished as a stop
 * request. The stop and stop-animation events then credit winnings, start cycling winning lines,
 * and route to bonus level, free spins or regular spin end. Update ticks the per-frame timers for
 * line cycling, free-spin pacing and ambient sound. The current result is shared with IGameManager
 * through the SpinResultObj property, and FreeSpinsResults being non-null is what marks free spins
 * mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Assets.Dialogs.LevelUp.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads.LinePayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;
using Line = cyreno.SlotsClub.Common.U3D.Networking.Commands.Line;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    /// <summary>
    /// Base scene manager for a machine; the virtual hooks let a derived machine change win
    /// display, free-spin handling and hot symbol handling while keeping the spin flow below.
    /// </summary>
    public class SlotMachineManager : SceneManagerBase {
		
        /// <summary>
        /// Receives the remaining free spin count, accumulated winnings and the start and end calls
        /// for free spins mode.
        /// </summary>
        public FreeSpinsComponent FreeSpinsComponent;

        /// <summary>
        /// Shown during the 2.5 second free spins intro and hidden again when the intro finishes.
        /// </summary>
        public GameObject FreeSpinsText;

        public GameObject[] PaytablePages;

        public GameObject LevelUpAnimationPrefab;

        public AudioClip[] sounds;

        /// <summary>
        /// Passed to DialogManager in Awake, when one exists in the scene, as its slot-specific
        /// dialog backgrounds.
        /// </summary>
        public Texture2D[] dialogTextures;

        protected int CurrentMachineId;

        private string _currentMachineName;

        private float _ambientSoundTimer;

        /// <summary>
        /// Seconds since the current winning line was shown; setting it to WinAnimationLengthSec
        /// makes the next Update show a line at once.
        /// </summary>
        protected float WinAnimationTimer;

        /// <summary>
        /// Index into SpinResultObj.Lines of the next line to display; GetNextWinIndex wraps it
        /// back to 0.
        /// </summary>
        private int _currentWinIndex;

        /// <summary>
        /// Queue of free spin results, consumed from the front; null means free spins are not
        /// active. It is restored from IGameManager in Initialize and written back in OnDisable.
        /// </summary>
        protected SpinResultObj[] FreeSpinsResults;

        /// <summary>
        /// Queue length when free spins begin, reported in the end dialog.
        /// </summary>
        protected int FreeSpinsTotalSpins;

        /// <summary>
        /// Taken from FreeSpinsWon of the triggering result; the end dialog opens only when this is
        /// above 0.
        /// </summary>
        protected long FreeSpinsTotalWin;

        protected float FreeSpinsWinningsTimer;

        private float _freeSpinsSpinResponseTimer;

        /// <summary>
        /// Cleared by InitializeFreeSpins so the first free-spin end plays the intro instead of
        /// scheduling the next spin.
        /// </summary>
        protected bool IsFreeSpinsAnimationPlayed;

        /// <summary>
        /// Set when a free spin starts; FreeSpinsSpinResponseCycle then waits and publishes the
        /// next queued result.
        /// </summary>
        protected bool IsFreeSpinsSpinResponseActive;

        /// <summary>
        /// Set after a free spin ends; FreeSpinsWinningsCycle then waits and starts the next free
        /// spin automatically.
        /// </summary>
        protected bool IsFreeSpinsWinningsActive;

        protected bool IsDisplayWinAnimations;

        private bool _isAmbientSoundActive;

        /// <summary>
        /// The first paid spin on this manager sends the first-spin metric; returning from a bonus
        /// level also clears it.
        /// </summary>
        private bool _isMachineFirstSpin = true;

        /// <summary>
        /// Makes the level-up coroutine wait out the scene fade when the animation was requested
        /// during Initialize.
        /// </summary>
        private bool _isLevelUpAnimFromInitialize;

        protected float FreeSpinsWinningsDelaySec;

        protected float WinAnimationLengthSec;

        private float _ambientSoundInteration;

        private float _freeSpinsSpinResponseDelaySec;

        /// <summary>
        /// Bet times lines of the last paid spin; UpdateUserData adds it as experience.
        /// </summary>
        private long _currentTotalBet;

        private SpinResultObj _spinResultObj;

        /// <summary>
        /// When non-null, OnSpinResult uses this instead of every non-erroneous result it receives.
        /// </summary>
        public static SpinResultObj TestResultObj;

        /// <summary>
        /// The getter never returns null: it first pulls the result from IGameManager, then falls
        /// back to an empty SpinResultObj. The setter writes through to IGameManager so the result
        /// outlives this scene object.
        /// </summary>
        protected SpinResultObj SpinResultObj {
            get { 
				if(_spinResultObj == null){
					var gameManager = Resolve<IGameManager>();
					_spinResultObj = gameManager.SpinResultObj;
				}
				if (_spinResultObj == null)
            	{
                	_spinResultObj = new SpinResultObj();
            	}
            	return _spinResultObj;
			}
            set
            {
                _spinResultObj = value;
                
				var gameManager = Resolve<IGameManager>();
				gameManager.SpinResultObj = _spinResultObj;
            }
        }

        private cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects.Lines _lines;

        /// <summary>
        /// Reads the timing values that Update and the cycles depend on, so it must run before
        /// them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            var configManager = Resolve<IConfigurationManager>();
            var configurationData = configManager.ConfigurationData;

            _lines = configurationData.AppGraphicParameters.Lines;
            WinAnimationLengthSec = configurationData.AppConfigParameters.WinAnimationLengthSec;
            _ambientSoundInteration = configurationData.AppConfigParameters.AmbientSoundInterationSec;
            _freeSpinsSpinResponseDelaySec = configurationData.AppConfigParameters.FreeSpinsSpinResponseDelaySec;
            FreeSpinsWinningsDelaySec = configurationData.AppConfigParameters.FreeSpinsWinningsDelaySec;

            var dialogManager = FindObjectOfType<DialogManager>();
            if (dialogManager != null)
            {
                dialogManager.SlotSpecificDialogBackgrounds = dialogTextures;
            }
        }

        private void LogMetrics()
        {
            var userData = Resolve<IUserData>();
            if (userData.IsNewPlayer)
            {
                LogHelper.LogMixPanelEvent(MixPanelEvent.FTU_MACHINE_ENTER, _currentMachineName, string.Empty, string.Empty, string.Empty);
            }
        }
        /// <summary>
        /// OnSpinResult receives both results from the spin request and free spin results
        /// republished by FreeSpinsSpinResponseCycle.
        /// </summary>
        public override void Subscribe()
        {
            Subscribe<SpinResultObj>(OnSpinResult);
            Subscribe<OnSpinStoppedSlotPayload>(OnSpinStopped);
            Subscribe<StartSpinningSlotPayload>(OnSpinStarted);
            Subscribe<DisableWinCyclingSlotPayload>(OnDisableWinCycling);
            Subscribe<ReturnedFromBonusLevelPayload>(OnReturnFromBonusLevel);
            Subscribe<SpinStopAnimationEndedPayload>(OnSpinStopAnimationEnded);
            Subscribe<PlayLevelUpAnimationPayload>(OnPlayLevelUpAnimationPayload);
        }

        /// <summary>
        /// Restores scene state kept in IGameManager: a pending level-up animation, the last
        /// result's line cycling, and any free spins still in progress.
        /// </summary>
        public override void Initialize()
        {
            var gameManager = Resolve<IGameManager>();
            var lobbyData = Resolve<ILobbyData>();
            var userData = Resolve<IUserData>();
            
            CurrentMachineId = gameManager.CurrentMachineId;
            if (userData.IsNewPlayer)
            {
            }

            var machine = lobbyData.GetMachineById(CurrentMachineId);
            _currentMachineName = machine.SlotName;

            // The coroutine clears this pending payload when the animation finishes, so it plays
            // once.
            if (gameManager.PlayLevelUpAnimationPayload != null)
            {
                _isLevelUpAnimFromInitialize = true;
                OnPlayLevelUpAnimationPayload(gameManager.PlayLevelUpAnimationPayload);
            }
            
            if (gameManager.SpinResultObj != null)
            {
                SpinResultObj = gameManager.SpinResultObj;

                if (!SpinResultObj.Lines.IsNullOrEmpty())
                {
                    _currentWinIndex = 0;
                    IsDisplayWinAnimations = true;
                    WinAnimationTimer = WinAnimationLengthSec;
                }
            }
            
            FreeSpinsResults = gameManager.FreeSpinsResults;
            LogMetrics();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _isAmbientSoundActive = true;
            Publish(new SidePanelSwitchPayload(GameState.Slot));
            Publish(new SlotMachinePlayMusicPayload("background", isPlaySound: true, isLoop: true, fadeMillis: 0));
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            var gameManager = Resolve<IGameManager>();
            // Saves the remaining queue so Initialize can resume free spins when the scene
            // returns.
            gameManager.FreeSpinsResults = FreeSpinsResults;
            _isAmbientSoundActive = false;

            Publish(new SlotMachinePlayMusicPayload("background", isPlaySound: false, isLoop: false, fadeMillis: 0));
        }

        /// <summary>
        /// Builds a result of 40 lines, each a 5-long streak of L1, and stores it in TestResultObj
        /// for OnSpinResult to substitute.
        /// </summary>
        private void TestSpinResult()
        {
            var lines = new Line[40];

            for (var i = 0; i < 40; i++)
            {
                var line = new Line
                {
                    LineNumber = i + 1,
                    Streak = 5,
                    SymbolStreak = "L1"
                };
                lines[i] = line;
            }

            var result = new SpinResultObj
            {
                TotalWon = 100,

                IsJackPot = false,

                BonusLevelAmount = 100,

                FreeSpinsWon = 0,

                ListSymbols = new[]
                {
                    "H1",
                    "H2",
                    "H3",
                    "H4",
                    "H5",
                    "L1",
                    "L2",
                    "L3",
                    "L4",
                    "L3",
                    "L3",
                    "L3",
                    "L3",
                    "L3",
                    "L3",
                },

                FreeSpinsResults = null,

                Lines = lines
            };

            TestResultObj = result;
        }

        /// <summary>
        /// Win lines advance once the timer reaches the length. With a length of 2 s and 0.5 s
        /// frames, the timer goes 0, 0.5, 1, 1.5, 2, and the line changes on the fifth frame, so
        /// each line stays about 2.5 s.
        /// </summary>
        protected void Update()
        {
            if (IsDisplayWinAnimations)
            {
                if (WinAnimationTimer >= WinAnimationLengthSec)
                {
                    DisplayNextWin();
                    WinAnimationTimer = 0;
                }
                else
                {
                    WinAnimationTimer += Time.deltaTime;
                }
            }
            // These cycles run every frame, whether or not win lines are cycling.
            FreeSpinsSpinResponseCycle();
            FreeSpinsWinningsCycle();
            PlayAmbientSound();
        }

        private void OnDisableWinCycling(DisableWinCyclingSlotPayload disableWinCyclingSlotPayload)
        {
            IsDisplayWinAnimations = false;
        }

        /// <summary>
        /// While free spins are active the timer holds at its threshold, so ambient sound plays on
        /// the first frame after they end.
        /// </summary>
        private void PlayAmbientSound()
        {
            if (_isAmbientSoundActive)
            {
                if (_ambientSoundTimer >= _ambientSoundInteration)
                {
                    if (!IsFreeSpinsActive())
                    {
                        Publish(new AmbientPlaySoundPayload(isPlaySound: true, isLoop: false, fadeMillis: 0));
                        _ambientSoundTimer = 0;
                    }
                }
                else
                {
                    _ambientSoundTimer += Time.deltaTime;
                }
            }
        }


        /// <summary>
        /// Converts a winning line into reel cell indices by taking the first Streak entries of
        /// that line's configured indices. For example, a Streak of 3 takes indices 0 to 2. The
        /// config is keyed by the 1-based LineNumber, while the line display payload takes
        /// LineNumber - 1.
        /// </summary>
        private void DisplayNextWin()
        {
            if (SpinResultObj.Lines.IsNullOrEmpty())
            {
                return;
            }
            
            var nextWinIndex = GetNextWinIndex();
            var curWin = SpinResultObj.Lines[nextWinIndex];
            LogHelper.Log(LogOperationType.Trace, "curWin: " + curWin);

            var lineIndices = _lines.LineByIndex[curWin.LineNumber].Indices;

            var indices = new int[curWin.Streak];
            for (var i = 0; i < indices.Length; i++)
            {
                indices[i] = lineIndices[i];
            }

            Publish(new AnimateIconsSlotPayload(indices, curWin.LineNumber));
            Publish(new DisplayAllLinesSlotPayload(isToDisplay: false, isWithFadeOut: false));
            Publish(new DisplayLineSlotPayload(isToDisplay: true, lineIndex: curWin.LineNumber - 1));
        }

        /// <summary>
        /// Returns the current index and advances it; with 3 lines it yields 0, 1, 2, 0, and so on.
        /// </summary>
        private int GetNextWinIndex()
        {
            var result = _currentWinIndex;
            _currentWinIndex++;
            if (_currentWinIndex >= SpinResultObj.Lines.Length)
            {
                _currentWinIndex = 0;
            }
            return result;
        }

        /// <summary>
        /// Stops line cycling for the new spin. Free spins only arm the response cycle; paid spins
        /// charge the bet, play the spin sounds and send the request.
        /// </summary>
        protected virtual void OnSpinStarted(StartSpinningSlotPayload startSpinningSlotPayload)
        {
			
            IsDisplayWinAnimations = false;
            _currentWinIndex = 0;
            Publish(new DisplayAllLinesSlotPayload(isToDisplay: false, isWithFadeOut: false));

            // no need to call server for free spins
            if (IsFreeSpinsActive())
            {
                IsFreeSpinsSpinResponseActive = true;
            }
            else
            {
                // For example, a bet of 100 on 20 lines makes 2000, which is deducted here unless
                // this is a gift spin.
                _currentTotalBet = startSpinningSlotPayload.CurrentBet*startSpinningSlotPayload.CurrentLines;
                var currency = Resolve<IUserData>();
                if (!startSpinningSlotPayload.IsGiftSpin)
                {
                    currency.SyncUserDataWithCurrency();

                    var moneyManager = Resolve<IMoneyManager>();
					moneyManager.AddToBalance(-_currentTotalBet, true, true);
                }
                var gameManager = Resolve<IGameManager>();
                gameManager.SessionSpinCount++;
                // Ambient sound stays off while the reels spin; OnSpinStopped turns it back on.
                _isAmbientSoundActive = false;

                Publish(new SpinStopSoundPayload(isPlaySound: false, isLoop: false, fadeMillis: 0));
                Publish(new SpinPlaySoundPayload(isPlaySound: true, isLoop: true, fadeMillis: 250));
                Publish(new SlotMachinePlayMusicPayload("background", isPlaySound: false, isLoop: false, fadeMillis: 0));
                Publish(new GeneralPlaySoundPayload(soundToPlay: "spin_button", isPlaySound: true, isLoop: false, fadeMillis: 0));
                if (_isMachineFirstSpin)
                {
                    _isMachineFirstSpin = false;
                    var lobbyData = Resolve<ILobbyData>();
                    var machine = lobbyData.GetMachineById(CurrentMachineId);
                    HandleMetrics(machine);
                }

                SpinNetCommand.Spin(startSpinningSlotPayload.CurrentLines, startSpinningSlotPayload.CurrentBet, startSpinningSlotPayload.CurrentMachine);
            }
        }

	    /// <summary>
	    /// Exceptions are logged and swallowed, so a metrics failure does not stop the spin request
	    /// that follows in OnSpinStarted.
	    /// </summary>
	    private void HandleMetrics(MachineObj machine)
	    {
			try
			{
				var metricsData = Resolve<IMetricsData>();
				// The trigger and featured flag are those of the click that opened this machine.
				metricsData.MachineFsTrigger = metricsData.MachineClickedTrigger;
	    		metricsData.MachineFsName = _currentMachineName;
				metricsData.MachineFsUnlockLevel = machine.UnlockedLevel;
				metricsData.MachineFsIsFeatured = metricsData.MachineClickedIsFeatured;
				metricsData.SendMachineFirstSpinMetric();
			}
			catch (Exception e)
			{
				LogHelper.LogException(LogOperationType.Trace, "Exception at sending metrics data", e, LogTarget.Console | LogTarget.File);
			}
	    }

	    /// <summary>
	    /// On error, money is resynced because the bet was already deducted locally. The result is
	    /// reset to empty, and OnSpinStoppedSlotPayload is published so the normal stop handler
	    /// restores sound, shows a win of 0 and starts no line cycling.
	    /// </summary>
	    private void OnSpinResult(SpinResultObj spinResultObj)
        {
            LogHelper.Log(LogOperationType.Trace, "at OnSpinResult");
            LogHelper.Log(LogOperationType.Trace, "spinResultInGameEvent.SpinResultData:\n" + spinResultObj);
            if (spinResultObj.IsErroneous())
            {
                Publish(new SpinErrorPayload());
                Publish(new MoneySyncPayload(isWithAnimation: true));
                SpinResultObj = new SpinResultObj();
                LogHelper.LogError(LogOperationType.Spin, "Spin result error: " + spinResultObj.Error, LogTarget.Console | LogTarget.File);
                Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, title: "Oops", subTitle: "Something went wrong", errorCode: "(1004)",
                    message: "Don’t worry, please try back later.", buttonText: "OK", isDismissableByExitGame: false));
                Publish(new OnSpinStoppedSlotPayload());
                Publish(new UpdateButtonsStatePayload(true));
            }
            else
            {
                if (TestResultObj == null)
                {
                    SpinResultObj = spinResultObj;
                }
                else
                {
                    SpinResultObj = TestResultObj;
                }

                // Carries the stored result to whatever stops the reels.
                Publish(new StartStoppingSlotPayload(SpinResultObj));
            }
        }

        /// <summary>
        /// Credits the spin's TotalWon and adds experience based on the last paid total bet.
        /// </summary>
        private void UpdateUserData()
        {
            var wallet = Resolve<IMoneyManager>();
			wallet.AddToBalance(SpinResultObj.TotalWon, false, true);

            var experienceManager = Resolve<IExperienceManager>();
            experienceManager.AddToExperience(_currentTotalBet, false);
        }

        /// <summary>
        /// When a result has both free spins and a bonus amount, only the free spins sound plays.
        /// </summary>
        protected virtual void OnSpinStopped(OnSpinStoppedSlotPayload stoppedSlotPayload)
        {
    		_isAmbientSoundActive = true;

            Publish(new SpinStopSoundPayload(isPlaySound: false, isLoop: false,fadeMillis: 750));
            Publish(new SlotMachinePlayMusicPayload("background", isPlaySound: true, isLoop: true, fadeMillis: 0));
            UpdateCurrentWinDisplay();

            if (!SpinResultObj.Lines.IsNullOrEmpty())
            {
                _currentWinIndex = 0;
                IsDisplayWinAnimations = true;
                WinAnimationTimer = WinAnimationLengthSec;
            }

            if (SpinResultObj.HasFreeSpins())
            {
                PlayFreeSpinsSound();
            }
            else if (SpinResultObj.BonusLevelAmount > 0)
            {
                Publish(new GeneralPlaySoundPayload(soundToPlay: "bonus_round_icon", isPlaySound: true, isLoop: false, fadeMillis: 0));
            }
        }

        protected virtual void PlayFreeSpinsSound()
        {
            Publish(new GeneralPlaySoundPayload(soundToPlay: "free_spins_icon", isPlaySound: true, isLoop: false, fadeMillis: 0));
        }

        protected virtual void UpdateCurrentWinDisplay()
        {
            Publish(new DisplayWinSlotRoomPayload(SpinResultObj.TotalWon));
        }

        /// <summary>
        /// HandleFreeSpinsStart runs before the free-spins branch is checked. A spin that triggers
        /// free spins therefore fills the queue here and falls into HandleFreeSpinsSpinEnd in the
        /// same call, which plays the intro, unless a bonus level takes precedence.
        /// </summary>
        protected virtual void OnSpinStopAnimationEnded(SpinStopAnimationEndedPayload spinStopAnimationEndedPayload)
        {
            Publish(new UpdateButtonsStatePayload(true));
            
            if (spinStopAnimationEndedPayload.IsBigWin && !IsFreeSpinsActive())
            {
                var metricsData = Resolve<IMetricsData>();
                metricsData.ShareGiftsDialogTrigger = "Big Win";
            }
            if (!IsFreeSpinsActive())
            {
                HandleFreeSpinsStart();
            }

            if (SpinResultObj.BonusLevelAmount > 0)
            {
                StartCoroutine(StartBonusLevel());
            }
            else
                if (IsFreeSpinsActive())
                {
                    HandleFreeSpinsSpinEnd();
                }
                else
                {
                    HandleRegularSpinEnd();
                }
        }

        /// <summary>
        /// A pending LevelUpObj leaves buttons disabled; the rate-us check fires only on a win
        /// without a level-up.
        /// </summary>
        protected void HandleRegularSpinEnd()
        {
            Publish(new MoneySyncPayload(true));
            Publish(new ExperienceSyncPayload(true));

            var gameManager = Resolve<IGameManager>();
            var levelUpObj = gameManager.LevelUpObj;
            if (levelUpObj == null)
            {
                Publish(new UpdateButtonsStatePayload(true));
                HotSymbolsHandling();
                if (SpinResultObj.TotalWon > 0)
                {
                    Publish(new RateUsCheckPayload());
                }
            }
            else
            {
                Publish(new UpdateButtonsStatePayload(false));
                HotSymbolsHandling();
            }
        }

        /// <summary>
        /// The queue length here already excludes the spin just played. For example, 10 queued
        /// results give length 10 on the triggering spin, which plays the intro; after the tenth
        /// free spin the length is 0, which ends free spins.
        /// </summary>
        protected virtual void HandleFreeSpinsSpinEnd()
        {
            FreeSpinsComponent.UpdateFreeSpinsLeft(FreeSpinsResults.Length);
            Publish(new UpdateButtonsStatePayload(false));
            if (FreeSpinsResults.Length == 0)
            {
                var gameManager = Resolve<IGameManager>();
                var machineId = gameManager.CurrentMachineId;
                // The end dialog below reports FreeSpinsTotalWin as it was set in
                // InitializeFreeSpins.
                FreeSpinsComponent.AddToTotalWinnings(SpinResultObj.TotalWon);

                LogHelper.Log(LogOperationType.Trace, "Freespins end: total win = " + FreeSpinsTotalWin);

                if (FreeSpinsTotalWin > 0)
                {
                    var metricsData = Resolve<IMetricsData>();
                    metricsData.ShareGiftsDialogTrigger = "Free Spins End";
                    Publish<BaseOpenDialogPayload>(new FreeSpinsEndOpenDialogPayload(FreeSpinsTotalWin, FreeSpinsTotalSpins, machineId,
                        DialogPriority.Normal));
                    Publish(new RequestShareGiftsSocialPayload(SocialRequestType.SpinGift));
                }
                else
                {
                    Publish(new UpdateButtonsStatePayload(true));
                    Publish(new MoneySyncPayload(true));
                    Publish(new ExperienceSyncPayload(true));
                }

                // Nulling the queue is what leaves free spins mode, as IsFreeSpinsActive checks
                // it.
                FreeSpinsResults = null;
                IsFreeSpinsSpinResponseActive = false;
                FreeSpinsComponent.EndFreeSpins();

                Publish(new GeneralPlaySoundPayload(soundToPlay: "end_free_spins", isPlaySound: true, isLoop: false, fadeMillis: 0)); 
                Publish(new SlotMachinePlayMusicPayload("free_spins", isPlaySound: false, isLoop: false, fadeMillis: 0));
                Publish(new SlotMachinePlayMusicPayload("background", isPlaySound: true, isLoop: true, fadeMillis: 0));
                HotSymbolsHandling();
            }
            else
            {
                // The first pass plays the intro, which starts the first free spin; later passes
                // arm the delay before the next one.
                if (!IsFreeSpinsAnimationPlayed)
                {
                    StartCoroutine(PlayFreeSpinsStartAnimation());
                }
                else
                {
                    IsFreeSpinsWinningsActive = true;
                    FreeSpinsComponent.AddToTotalWinnings(SpinResultObj.TotalWon);
                    Publish(new UpdateButtonsStatePayload(false));
                }
            }
        }
                   
        /// <summary>
        /// The free spins setup runs before winnings are credited, so a triggering spin both starts
        /// the queue and pays its own TotalWon.
        /// </summary>
        protected virtual void HandleFreeSpinsStart()
        {
            if (SpinResultObj.HasFreeSpins())
            {
                InitializeFreeSpins();
            }

            UpdateUserData();
        }

        protected virtual void HotSymbolsHandling()
        {
            var hotSymbolsManager = Resolve<IHotSymbolsManager>();
            hotSymbolsManager.HandleHotSymbolsLifeCycle(CurrentMachineId);
        }

        /// <summary>
        /// Buttons stay disabled for 2.5 seconds before the bonus dialog opens with the bonus
        /// amount.
        /// </summary>
        private IEnumerator StartBonusLevel()
        {

            Publish(new UpdateButtonsStatePayload(false));
            yield return new WaitForSeconds(2.5f);
            Publish<BaseOpenDialogPayload>(new StartBonusOpenDialogPayload(DialogPriority.Normal, SpinResultObj.BonusLevelAmount));
            yield break;
        }

        /// <summary>
        /// A skipped bonus level syncs money and experience without animation and clears the skip
        /// flag; both paths reset the bonus total.
        /// </summary>
        protected virtual void OnReturnFromBonusLevel(ReturnedFromBonusLevelPayload returnedFromBonusLevelPayload)
        {
            _isMachineFirstSpin = false;
            var gameManager = Resolve<IGameManager>();
            if (gameManager.IsBonusLevelSkipped)
            {
                var userData = Resolve<IUserData>();
                userData.SyncUserDataWithCurrency();
                Publish(new ExperienceSyncPayload(false));
                Publish(new MoneySyncPayload(false));
                gameManager.IsBonusLevelSkipped = false;
            }
            else
            {
                var userData = Resolve<IUserData>();
                userData.SyncUserDataWithCurrency();
                Publish(new ExperienceSyncPayload(true));
                Publish(new MoneySyncPayload(true));
            }
            gameManager.TotalBonusLevelWin = 0;
            Publish(new RateUsCheckPayload());
            HotSymbolsHandling();
        }

        /// <summary>
        /// Shows the intro text and waits 2.5 seconds, then swaps background music for free spins
        /// music. It starts the first free spin with lines and bet of 1, which OnSpinStarted
        /// ignores while free spins are active. The played flag is set last.
        /// </summary>
        IEnumerator PlayFreeSpinsStartAnimation()
        {
            Publish(new UpdateButtonsStatePayload(false));
            if (!FreeSpinsText.activeInHierarchy)
            {
                Publish(new GeneralPlaySoundPayload(soundToPlay: "enter_free_spins", isPlaySound: true, isLoop: false, fadeMillis: 0));
                FreeSpinsText.SetActive(true);
            }
            FreeSpinsComponent.StartFreeSpins();
            yield return new WaitForSeconds(2.5f);
            if (FreeSpinsText.activeInHierarchy)
            {
                FreeSpinsText.SetActive(false);
            }
            Publish(new SlotMachinePlayMusicPayload("free_spins", isPlaySound: true, isLoop: true, fadeMillis: 0));
            Publish(new SlotMachinePlayMusicPayload("background", isPlaySound: false, isLoop: false, fadeMillis: 0));
            Publish(new StartSpinningSlotPayload(currentLines: 1, currentBet: 1, currentMachine: CurrentMachineId, isFreeSpin: true));
            Publish(new EnableSpinButtonPayload(isEnabled: true));
            IsFreeSpinsAnimationPlayed = true;
        }

        /// <summary>
        /// Copies the result's queue and totals; setting the queue switches the manager into free
        /// spins mode.
        /// </summary>
        protected void InitializeFreeSpins()
        {
            FreeSpinsResults = SpinResultObj.FreeSpinsResults;
            FreeSpinsTotalSpins = FreeSpinsResults.Length;
            FreeSpinsTotalWin = SpinResultObj.FreeSpinsWon;
            IsFreeSpinsAnimationPlayed = false;
            Publish(new UpdateButtonsStatePayload(false));
        }

        protected bool IsFreeSpinsActive()
        {
            return FreeSpinsResults != null;
        }

        /// <summary>
        /// After the delay, removes the first queued result by rebuilding the array and publishes
        /// it, so OnSpinResult handles it like a spin response. The flag is cleared first, so each
        /// started spin consumes one result.
        /// </summary>
        protected virtual void FreeSpinsSpinResponseCycle()
        {
            if (IsFreeSpinsSpinResponseActive)
            {
                if (_freeSpinsSpinResponseTimer >= _freeSpinsSpinResponseDelaySec)
                {
                    _freeSpinsSpinResponseTimer = 0;
                    IsFreeSpinsSpinResponseActive = false;
                    // take first spin object
                    var spinResultObj = FreeSpinsResults[0];
                    // remove it from free spins array
                    var spinResultsList = FreeSpinsResults.CreateList();
                    spinResultsList.RemoveAt(0);
                    FreeSpinsResults = spinResultsList.ToArray();

                    // fire this spin object
                    Publish(spinResultObj);
                }
                else
                {
                    _freeSpinsSpinResponseTimer += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// After the delay, starts the next free spin with the same fixed lines and bet of 1.
        /// </summary>
        protected virtual void FreeSpinsWinningsCycle()
        {
            if (IsFreeSpinsWinningsActive)
            {
                if (FreeSpinsWinningsTimer >= FreeSpinsWinningsDelaySec)
                {
                    FreeSpinsWinningsTimer = 0;
                    IsFreeSpinsWinningsActive = false;
                    Publish(new StartSpinningSlotPayload(currentLines: 1, currentBet: 1, currentMachine: CurrentMachineId, isFreeSpin: true));
                    Publish(new EnableSpinButtonPayload(isEnabled: true));
                }
                else
                {
                    FreeSpinsWinningsTimer += Time.deltaTime;
                }
            }
        }

        private void OnPlayLevelUpAnimationPayload(PlayLevelUpAnimationPayload playLevelUpAnimationPayload)
        {
            StartCoroutine(PlayLevelUpAnimationCoroutine(playLevelUpAnimationPayload));
        }

        /// <summary>
        /// Buttons stay disabled until the level-up animation finishes. The prefab is parented to
        /// this object, and the coroutine waits for its animation before clearing the pending
        /// payload in IGameManager.
        /// </summary>
        private IEnumerator PlayLevelUpAnimationCoroutine(PlayLevelUpAnimationPayload playLevelUpAnimationPayload)
        {
            Publish(new UpdateButtonsStatePayload(false));
            if (_isLevelUpAnimFromInitialize)
            {
                var configMan = Resolve<IConfigurationManager>();
                var animParams = configMan.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;
                // When triggered from Initialize, this waits for the scene fade duration so the
                // animation is not hidden by the transition.
                var fadeTime = animParams.AnimationTimesByName["SceneTransitionFade"];
                yield return new WaitForSeconds(fadeTime);
            }

            var levelUpAnimationObj = (GameObject)Instantiate(LevelUpAnimationPrefab);
            levelUpAnimationObj.transform.parent = transform;
            var levelUpAnimationComp = levelUpAnimationObj.GetComponent<LevelUpBonusAnimation>();
            levelUpAnimationComp.Initialize(playLevelUpAnimationPayload);
            yield return StartCoroutine(levelUpAnimationComp.LevelUpAnimationCoroutine());
            var gameManager = Resolve<IGameManager>();
            gameManager.PlayLevelUpAnimationPayload = null;
            _isLevelUpAnimFromInitialize = false;
            Publish(new UpdateButtonsStatePayload(true));
        }
    }
}
