/*
 * Drives a slot machine screen's bottom bar: bet and line selection, the total bet and win labels,
 * spin and stop input, and a gift-spins mode. Awake gathers starting values from resolved services
 * (game manager, lobby bet steps, balance, user level data, saved bet step), then builds the
 * button commands and the swipe and click recognizers. Start pushes those values to the labels and
 * enables the buttons. Every bet or line change flows through UpdateCurrentBet or
 * UpdateCurrentLines, which write back to the game manager, refresh labels and re-check buttons
 * against the balance, max bet step and max lines. Spins run through published payloads: OnSpin
 * publishes StartSpinningSlotPayload, and subscribed handlers for start, stop, stop-animation end
 * and errors toggle buttons and recognizers, while Update handles the timed hiding of lines and
 * keyboard auto-repeat.
 */
using System;
using System.Collections;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Gestures;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads.LinePayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using UnityEngine;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using Input = UnityEngine.Input;
using Object = System.Object;
using Time = UnityEngine.Time;

namespace cyreno.SlotsClub.Assets.SlotBottomBar.Scripts
{
	/// <summary>
	/// Uses ManagerBase's Resolve, Register, Subscribe and Publish throughout to reach shared
	/// services and the event bus.
	/// </summary>
	public class SlotBottonBarManager : ManagerBase
	{
		/// <summary>
		/// Its game object carries both the swipe recognizer that starts a spin and the click
		/// command that stops one; OnStartSpin swaps swipe for click, and OnSpinStopAnimationEnded
		/// swaps them back.
		/// </summary>
		public Collider SwipeCollider;

		public BitMapLabel BetStatusText;
		public BitMapLabel LinesStatusText;

		public GameObject BetDecButton;
		public GameObject BetIncButton;
		public GameObject LineDecButton;
		public GameObject LineIncButton;
		public GameObject MaxLinesButton;
		public GameObject PayTableButton;
		public GameObject SpinButton;
		public GameObject GiftSpinComponent;
		public GameObject GiftSpinButton;

		public BitMapLabel TotalBetStatusText;
		public BitMapLabel WinStatusText;
		public BitMapLabel TotalGiftSpinsText;

		/// <summary>
		/// When set, Awake registers new GameManager and MoneyManager instances before the first
		/// Resolve calls use them.
		/// </summary>
		public bool IsTest;


		private IDelegateCommand _betDecButtonCommand;
		private IDelegateCommand _betIncButtonCommand;

		/// <summary>
		/// Held as MonoBehaviour so they can be switched on and off through enabled.
		/// </summary>
		private MonoBehaviour _swipeSpinCommand;
		private MonoBehaviour _clickStopCommand;

		/// <summary>
		/// Normal bet stored while gift spins force their own bet; DisableGiftSpinsComponent puts
		/// it back.
		/// </summary>
		private int _previousBet;

		private int _currentBet = 1;
		private int _currentLines = 1;
		private int _currentMachineBaseBet = 1;
		private int _currentMachineId;
		/// <summary>
		/// One-based index into _betSteps; GetBetByBetStep leaves the bet unchanged for values
		/// outside 1 to _betSteps.Length.
		/// </summary>
		private int _currentBetStep = 1;
		/// <summary>
		/// Lines move by this step; OnLineDecrease stops once the count is at or below
		/// _minLinesCount.
		/// </summary>
		private int _currentLinesStep = 5;
		private int _minLinesCount = 5;

		private bool _isButtonsLocked;
		private bool _isDisplayingLines;

		/// <summary>
		/// Seconds since the last bet or line change while _isDisplayingLines is set; Update hides
		/// the lines once it reaches ShowLinesDuration.
		/// </summary>
		private float _lineDisplayTimer;

		private IDelegateCommand _lineDecButtonCommand;
		private IDelegateCommand _lineIncButtonCommand;
		private IDelegateCommand _maxLinesButtonCommand;
		private IDelegateCommand _paytableButtonCommand;
		private ToggleButtonCommand _spinButtonCommand;
		private ToggleButtonCommand _giftSpinButtonCommand;

		private int _userMaxLines;
		private int _currentUserLevel;
		private int[] _betSteps;
		private int _maxBetStep;
		private long _userTotalBalance;

		private bool _isSlotSpinning;
		private bool _isDragStarted;
		private bool _isDownInputEnabled;
		/// <summary>
		/// Set while a key that changed bet or lines is held; KeyInputTicks repeats the action
		/// while any of the four is set.
		/// </summary>
		private bool _isBetDownTicking;
		private bool _isBetUpTicking;
		private bool _isLineDownTicking;
		private bool _isLineUpTicking;
		private bool _isReturnedFromBonus;
		private bool _isGiftSpinsActive;

		/// <summary>
		/// One hold timer shared by all four keys; any release resets it to 0, and each repeat sets
		/// it back to TimeBeforeTicking.
		/// </summary>
		private float _currentTickTime;

		private const string GiftSpinsTextFormat = "{0} Gift Spins";
		private const float ShowLinesDuration = 2f;
		/// <summary>
		/// After a 0.5 s hold, a repeat fires each time the timer passes 0.57 s and the timer drops
		/// back to 0.5, so repeats come about every 0.07 s, at most one per frame.
		/// </summary>
		private const float WaitTickTime = 0.07f;
		private const float TimeBeforeTicking = 0.5f;

		private Vector3 _inputFirstPosition = Vector3.zero;

		/// <summary>
		/// Resolved on each access, so it returns the instance Awake registered in test mode.
		/// </summary>
		private IGameManager GameManager
		{
			get { return Resolve<IGameManager>(); }
		}

		/// <summary>
		/// Connects each bus payload this bar reacts to with its handler; Level payloads carry the
		/// new level's max bet step.
		/// </summary>
		public override void Subscribe()
		{
			base.Subscribe();
			
			Subscribe<DisplayWinSlotRoomPayload>(OnDisplayWinEvent);
			Subscribe<StartSpinningSlotPayload>(OnStartSpin);
			Subscribe<SpinStopAnimationEndedPayload>(OnSpinStopAnimationEnded);
			Subscribe<OnSpinStoppedSlotPayload>(OnSpinStopped);
			Subscribe<ImmediateSpinStopPayload>(OnImmediateSpinStop);
			Subscribe<UpdateButtonsStatePayload>(HandleEnableAllButtons);
			Subscribe<EnableSpinButtonPayload>(OnEnableSpinButton);
			Subscribe<LevelUpDataUpdatePayload>(OnLevelUp);
			Subscribe<MoneyUpdatedPayload>(OnMoneyUpdate);
			Subscribe<SpinErrorPayload>(OnSpinError);
			Subscribe<MaximumBetLinesPayload>(OnMaximumBetLines);
			Subscribe<GiftSpinsUpdatedPayload>(OnGiftSpinsUpdatedEvent);
			Subscribe<UserDataSyncCompletePayload>(OnUserDataSyncCompletePayload);
			Subscribe<Level>(OnNewLevelInfo);
		}
	
		protected override void Awake()
		{
			base.Awake();

			// Registration must come before the Resolve calls below, which would otherwise not
			// find these managers.
			if (IsTest)
			{
				Register<IGameManager>(new GameManager());
				Register<IMoneyManager>(new MoneyManager());
			}

			var gameManager = GameManager;


			// Bet and lines read here are provisional; both are replaced just below.
			_currentMachineId = gameManager.CurrentMachineId;
			_currentBet = gameManager.CurrentBet;
			_currentLines = gameManager.CurrentLines;

			var lobbyData = Resolve<ILobbyData>();
			_betSteps = lobbyData.ServerMachinesObj.BetSteps;

			var moneyManager = Resolve<IMoneyManager>();
			_userTotalBalance = moneyManager.GetUserTotalBalance();

			var userData = Resolve<IUserData>();
			_currentUserLevel = userData.BasicUserData.UserCurrentLevel;
			_userMaxLines = userData.BasicUserData.MaxLines;
			_maxBetStep = userData.BasicUserData.UserLevelInfo.CurrentLevel.MaxBetStep;

			var localDataSettings = Resolve<ILocalDataSettings>();
			// The saved bet step wins over the game manager's bet; if the step is out of range for
			// _betSteps, GetBetByBetStep keeps the bet just read from the game manager.
			_currentBetStep = localDataSettings.LastUserBetStep;
			_currentBet = GetBetByBetStep(_currentBetStep);

            // When TotalBonusLevelWin is positive the game manager's line count is kept; otherwise
            // lines start at the user's maximum.
            _currentLines = gameManager.TotalBonusLevelWin > 0 ? gameManager.CurrentLines : _userMaxLines;
            
            // Commands must exist before ActivateGiftSpins, which sets IsEnabled on the spin and
            // gift spin commands.
            CreateButtonCommands();

			// A swipe on the collider calls OnSpin and a click on it calls OnStop; the click
			// command starts disabled until a spin begins.
			_swipeSpinCommand =
				SwipeCollider.gameObject.CreateSwipeRecognizer (OnSpin);
            _clickStopCommand = SwipeCollider.gameObject.CreateCommand(OnStop);
            _clickStopCommand.enabled = false;

			// Entering with gift spins left switches the bar to gift-spin mode at once.
			ActivateGiftSpins();
		}

		/// <summary>
		/// Maps a one-based step to _betSteps[betStep - 1] times the machine base bet, which stays
		/// 1 here; e.g. steps {1, 2, 5} with betStep 3 give 5. A step of zero, below zero or past
		/// the array's end returns the current bet, so a caller that moves the step past a limit
		/// sees no bet change.
		/// </summary>
		private int GetBetByBetStep(int betStep)
		{
			if ((betStep <= 0) || (betStep > _betSteps.Length))
			{
				return _currentBet;
			}
			// betStep is the element position minus one, because array indices start at 0
			var currentBet = _betSteps[betStep - 1] * _currentMachineBaseBet;
			return currentBet;
		}

		/// <summary>
		/// Pushes the values gathered in Awake to the labels without sounds, line display or
		/// win-animation events; EnableAllButtons then checks the total bet against the balance.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			UpdateCurrentBet(_currentBet, false, false, false);
			UpdateCurrentLines(_currentLines, false, false, false);
			var gameData = Resolve<IGameManager>();
			UpdateWinLabel(gameData.TotalBonusLevelWin);
			EnableAllButtons(true);
		}

		/// <summary>
		/// Only the switch into gift-spin mode is handled here; leaving it happens in
		/// DisableGiftSpins after a spin's stop animation.
		/// </summary>
		private void OnGiftSpinsUpdatedEvent(GiftSpinsUpdatedPayload giftSpinsUpdatedPayload)
		{
			if (!_isGiftSpinsActive && giftSpinsUpdatedPayload.GiftSpinsCount > 0)
			{
				ActivateGiftSpins();
			}
		}

		private void OnUserDataSyncCompletePayload(UserDataSyncCompletePayload userDataSyncCompletePayload)
		{
			var userData = Resolve<IUserData>();
			_currentUserLevel = userData.BasicUserData.UserCurrentLevel;
		}

		private void OnNewLevelInfo(Level level)
		{
			_maxBetStep = level.CurrentLevel.MaxBetStep;
		}

		/// <summary>
		/// The gift bet is 1 unless rank status and ladder are both initialized and the ladder has
		/// a reward for the user's rank, in which case the reward's GiftSpinBet is used. With no
		/// gift spins it only disables the gift spin button; otherwise it saves the normal bet,
		/// forces the gift bet and the user's max lines, locks the normal spin, bet and line
		/// buttons, and starts the delayed banner.
		/// </summary>
		private void ActivateGiftSpins()
		{
			var userData = Resolve<IUserData>();
			var totalGiftSpins = userData.BasicUserData.GiftSpins;
			int giftSpinsBet = 1;


			if (userData.RankStatus.IsInitialized && userData.RankLadder.IsInitialized)
			{
                int userRank = userData.RankStatus.Rank;
                RankRewardsObj rewardObject = userData.RankLadder.GetRewardByRank(userRank);

				if (rewardObject != null)
				{
					giftSpinsBet = rewardObject.GiftSpinBet;
				}
			}

		    _isGiftSpinsActive = totalGiftSpins > 0;
		    _giftSpinButtonCommand.IsEnabled = _isGiftSpinsActive;

		    if (!_isGiftSpinsActive)
		    {
		        return;
		    }

		    _spinButtonCommand.IsEnabled = false;
            _previousBet = _currentBet;
			_currentBet = giftSpinsBet;
			_currentLines = _userMaxLines;

			// _isGiftSpinsActive is already true here, so these updates skip re-enabling bet and
			// line buttons, which are then explicitly disabled.
			UpdateCurrentBet(_currentBet, false, false, true);
			UpdateCurrentLines(_currentLines, false, false, true);

			EnableLineButtons(false);
			EnableBetButtons(false);

			StartCoroutine(ActivateGiftSpinComponent(totalGiftSpins));
		}

		/// <summary>
		/// Waits 1.5 times the configured SceneTransitionFade time, e.g. 0.6 s becomes 0.9 s,
		/// before showing the banner, playing its sound and writing the count.
		/// </summary>
		private IEnumerator ActivateGiftSpinComponent(int totalGiftSpins)
		{
			var configMan = Resolve<IConfigurationManager>();
			AnimationTimeParameters animParams = configMan.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;
			float delay = animParams.AnimationTimesByName["SceneTransitionFade"];

			yield return new WaitForSeconds(delay * 1.5f);

			GiftSpinComponent.SetActive(true);
            

			Publish(new GeneralPlaySoundPayload("gift_spins_animation", true));
			TotalGiftSpinsText.text = string.Format(GiftSpinsTextFormat, totalGiftSpins);
		}

		/// <summary>
		/// Runs after each spin's stop animation and does nothing while gift spins remain; once
		/// they run out, and only if gift mode was on, it clears the flag, unlocks bet and line
		/// buttons and starts the exit animation.
		/// </summary>
		private void DisableGiftSpins()
		{
			var userData = Resolve<IUserData>();
			int totalGiftSpins = userData.BasicUserData.GiftSpins;
			bool isMoreGiftSpins = totalGiftSpins > 0;

			if (isMoreGiftSpins)
			{
				return;
			}

			if (_isGiftSpinsActive)
			{
				_isGiftSpinsActive = false;

				EnableLineButtons(true);
				EnableBetButtons(true);

				DeactivateGiftSpins();
			}
		}

		/// <summary>
		/// Plays the exit clip; the coroutine hides the component half a second later.
		/// </summary>
		private void DeactivateGiftSpins()
		{
            var animator = GiftSpinComponent.GetComponent<Animator>();
            animator.StopPlayback();
			animator.Play("GiftSpinsOffAnimation");
            StartCoroutine(DisableGiftSpinsComponent());
		}

        /// <summary>
        /// After the 0.5 s wait it hides the banner, re-enables the normal spin button and restores
        /// the bet saved in _previousBet; this method does not change _currentBetStep.
        /// </summary>
        public IEnumerator DisableGiftSpinsComponent()
        {
            yield return new WaitForSeconds(0.5f);

            GiftSpinComponent.SetActive(false);
            _spinButtonCommand.IsEnabled = true;
            _currentBet = _previousBet;
            UpdateCurrentBet(_currentBet, false, false, true);
        }

		/// <summary>
		/// Keyboard input is read every frame; while lines are shown the timer counts up, and after
		/// ShowLinesDuration it publishes DisplayAllLinesSlotPayload and stops the display.
		/// </summary>
		protected void Update()
		{
			GetKeyInputs();

			if (_isDisplayingLines)
			{
				if (_lineDisplayTimer >= ShowLinesDuration)
				{
					_isDisplayingLines = false;
					_lineDisplayTimer = 0.0f;
					Publish(new DisplayAllLinesSlotPayload(false, true));
				}
				else
				{
					_lineDisplayTimer += Time.deltaTime;
				}
			}
		}

		/// <summary>
		/// Both spin buttons call OnSpin, which tells start from stop by their Checked state; the
		/// gift spin button uses the general graphics container, the others the slots panel.
		/// </summary>
		private void CreateButtonCommands()
		{
            _betDecButtonCommand =
                    BetDecButton.CreateButtonCommand(OnBetDecrease, SceneTextureContainers.SlotsPanel);
			_betIncButtonCommand =
				BetIncButton.CreateButtonCommand(OnBetIncrease, SceneTextureContainers.SlotsPanel);
			_lineDecButtonCommand =
				LineDecButton.CreateButtonCommand(OnLineDecrease, SceneTextureContainers.SlotsPanel);
			_lineIncButtonCommand =
				LineIncButton.CreateButtonCommand(OnLineIncrease, SceneTextureContainers.SlotsPanel);
			_maxLinesButtonCommand =
				MaxLinesButton.CreateButtonCommand(OnMaxLines, SceneTextureContainers.SlotsPanel);
			_spinButtonCommand =
				(ToggleButtonCommand)SpinButton.CreateToggleButtonCommand(OnSpin, SceneTextureContainers.SlotsPanel);
			_giftSpinButtonCommand =
				(ToggleButtonCommand)GiftSpinButton.CreateToggleButtonCommand(OnSpin, SceneTextureContainers.GeneralGraphics);
			_paytableButtonCommand =
				PayTableButton.CreateButtonCommand(OnPaytablePressed, SceneTextureContainers.SlotsPanel);
		}

		/// <summary>
		/// Ignored while a spin runs so outside requests cannot unlock controls before the spin
		/// ends.
		/// </summary>
		private void HandleEnableAllButtons(UpdateButtonsStatePayload updateButtonsStatePayload)
		{
			if (_isSlotSpinning)
			{
				return;
			}

			EnableAllButtons(updateButtonsStatePayload.IsEnabled);
		    EnableSpinButton(updateButtonsStatePayload.IsEnabled);
		}

		private void OnEnableSpinButton(EnableSpinButtonPayload enableSpinButtonPayload)
		{
			EnableSpinButton(enableSpinButtonPayload.IsEnabled);
		}

		/// <summary>
		/// Handles the start payload from any publisher: swaps the swipe recognizer for the
		/// click-to-stop command, checks the spin button of the current mode so the next press
		/// stops, and locks the other buttons.
		/// </summary>
		private void OnStartSpin(StartSpinningSlotPayload startSpinningSlotPayload)
		{
            _swipeSpinCommand.enabled = false;
            _clickStopCommand.enabled = true;

            if (_isGiftSpinsActive)
            {
                _giftSpinButtonCommand.Checked = true;
            }
            else
            {
                _spinButtonCommand.Checked = true;
            }

            _isSlotSpinning = true;

            EnableAllButtons(false);
		}

		/// <summary>
		/// Only clears the spinning flag and disables spin input; later handlers such as
		/// OnSpinStopAnimationEnded re-enable the swipe.
		/// </summary>
		private void OnSpinStopped(OnSpinStoppedSlotPayload stoppedSlotPayload)
		{
			_isSlotSpinning = false;

			EnableSpinButton(false);
		}

		/// <summary>
		/// Unchecks the active spin button so OnSpin starts rather than stops, then checks whether
		/// gift mode should end.
		/// </summary>
		private void OnSpinStopAnimationEnded(SpinStopAnimationEndedPayload onSpinStoppedSlotInGameEvent)
		{
            _clickStopCommand.enabled = false;
            _swipeSpinCommand.enabled = true;

            if (_isGiftSpinsActive)
            {
                _giftSpinButtonCommand.Checked = false;
            }
            else
            {
                _spinButtonCommand.Checked = false;
            }

            DisableGiftSpins();
		}

		private void OnImmediateSpinStop(ImmediateSpinStopPayload immediateSpinStopPayload)
		{
		    EnableSpinButton(false);
		}

		private void OnDisplayWinEvent(DisplayWinSlotRoomPayload displayWinSlotRoomPayload)
		{
			UpdateWinLabel(displayWinSlotRoomPayload.WinAmount);
		}

		/// <summary>
		/// CheckTotalBetValidity runs first so buttons are judged against a total bet the balance
		/// can cover; bet and line buttons are left alone in gift mode, while max lines and
		/// paytable follow isEnabled. Spin buttons are handled by EnableSpinButton.
		/// </summary>
		private void EnableAllButtons(bool isEnabled)
		{
			_isButtonsLocked = !isEnabled;

			CheckTotalBetValidity();

			if (!_isGiftSpinsActive)
			{
			EnableBetButtons(isEnabled);
			EnableLineButtons(isEnabled);
			}

			EnableButton(_maxLinesButtonCommand, isEnabled);
			EnableButton(_paytableButtonCommand, isEnabled);
		}

		/// <summary>
		/// The swipe follows isEnabled in both modes; only the spin button of the current mode is
		/// changed.
		/// </summary>
		private void EnableSpinButton(bool isEnabled)
		{
		    _swipeSpinCommand.enabled = isEnabled;

		    if (_isGiftSpinsActive)
		    {
		        EnableButton(_giftSpinButtonCommand, isEnabled);
		    }
		    else
		    {
                EnableButton(_spinButtonCommand, isEnabled);
		    }
		}

		/// <summary>
		/// When bet times lines exceeds the balance, it starts from the highest allowed bet step
		/// and the user's max lines, lowers lines by 5 until they reach the minimum, then lowers
		/// the bet step, until the total fits or the bet is 1 at minimum lines. E.g. bets {1, 2,
		/// 5}, max step 3, 20 lines, balance 30: 100, 75 and 50 exceed, 25 fits.
		/// </summary>
		private void CheckTotalBetValidity()
		{
			if (_currentBet*_currentLines > _userTotalBalance)
			{
				_currentBetStep = _maxBetStep;
				_currentBet = GetBetByBetStep(_currentBetStep);
				_currentLines = _userMaxLines;

				while (_currentBet*_currentLines > _userTotalBalance &&
				       (_currentBet > 1 || _currentLines > _minLinesCount))
				{
					if (_currentLines > _minLinesCount)
					{
						_currentLines -= _currentLinesStep;
					}
					else
					{
						_currentBetStep--;
						_currentBet = GetBetByBetStep(_currentBetStep);
					}
				}

				// Uses the value setters, so labels and the game manager change without sounds,
				// line display or win-animation events.
				UpdateCurrentBetValues(_currentBet);
				UpdateCurrentLinesValues(_currentLines);

				UpdateCurrentTotalBetLabel();
			}
		}

		/// <summary>
		/// Restarts the 2 s window after which Update hides the lines, so repeated presses keep
		/// them visible.
		/// </summary>
		private void ResetDisplayLines()
		{
			_isDisplayingLines = true;
			_lineDisplayTimer = 0.0f;
		}

		/// <summary>
		/// Picks up the new max lines; buttons are re-checked only outside gift mode.
		/// </summary>
		private void OnLevelUp(LevelUpDataUpdatePayload levelUpOpenDialogEvent)
		{
			var userData = Resolve<IUserData>();
			_userMaxLines = userData.BasicUserData.MaxLines;

			if (!_isGiftSpinsActive)
			{
			EnableAllButtons(true);
		}
		}

		/// <summary>
		/// The step moves without its own bounds check; the key handlers call this only while the
		/// increase command is enabled, which EnableBetButtons allows only when the next step is
		/// within _maxBetStep and affordable. If the step lands outside _betSteps, the bet stays
		/// the same but the step still moves.
		/// </summary>
		private void OnBetIncrease()
		{
			_currentBetStep++;

			int currentTempBet = GetBetByBetStep(_currentBetStep);
			UpdateCurrentBet(currentTempBet, true, true, true);

			Publish(new BetLinesButtonPressPayload());
		}

		/// <summary>
		/// Decrease is enabled by EnableBetButtons only while the step is above 1.
		/// </summary>
		private void OnBetDecrease()
		{
			_currentBetStep--;

			int currentTempBet = GetBetByBetStep(_currentBetStep);
			UpdateCurrentBet(currentTempBet, true, true, true);

			Publish(new BetLinesButtonPressPayload());
		}

		/// <summary>
		/// Refuses at or above the user's maximum; otherwise adds the line step, e.g. 10 becomes
		/// 15.
		/// </summary>
		private void OnLineIncrease()
		{
			if (_currentLines >= _userMaxLines)
				return;

			UpdateCurrentLines(_currentLines + _currentLinesStep, true, true, true);

			Publish(new BetLinesButtonPressPayload());
		}

		private void OnLineDecrease()
		{
			if (_currentLines <= _minLinesCount)
				return;

			UpdateCurrentLines(_currentLines - _currentLinesStep, true, true, true);

			Publish(new BetLinesButtonPressPayload());
		}

		/// <summary>
		/// Shared entry for swipe, both spin buttons, Max Lines and Space: a checked spin button
		/// means a spin is running, so it stops. Otherwise gift mode shows the count minus one and
		/// plays a sound; a spin is published when the balance covers bet times lines or gift mode
		/// is on, and no spin is flagged, after storing bet and lines as the game manager's last
		/// values. Without enough money it opens the buy flow.
		/// </summary>
		private void OnSpin()
		{
			if (_spinButtonCommand.Checked || _giftSpinButtonCommand.Checked)
			{
				OnStop ();
			}
			else
			{
				if (_isGiftSpinsActive)
				{
					var userData = Resolve<IUserData>();
					int totalGiftSpins = userData.BasicUserData.GiftSpins;
					TotalGiftSpinsText.text = string.Format(GiftSpinsTextFormat, (totalGiftSpins - 1));

					Publish(new GeneralPlaySoundPayload("special_countdown", true));
				}
				if (PlayerHasEnoughMoney() || _isGiftSpinsActive)
				{
					if (!_isSlotSpinning)
					{
						if (_isGiftSpinsActive)
						{
							_giftSpinButtonCommand.Checked = true;
						}
						else
						{
							_spinButtonCommand.Checked = true;
						}
						var gameManager = Resolve<IGameManager>();
						gameManager.LastBet = _currentBet;
						gameManager.LastLines = _currentLines;
						Publish(new StartSpinningSlotPayload(_currentLines, _currentBet, _currentMachineId, false, _isGiftSpinsActive));
				}
			}
			else
			{
					HandleNoMoreMoneyCase();
				}
			}
		}

		/// <summary>
		/// Compares the whole total bet with the balance; e.g. bet 2 with 20 lines needs 40.
		/// </summary>
		private bool PlayerHasEnoughMoney()
		{
			return (_userTotalBalance >= _currentBet*_currentLines);
		}

		/// <summary>
		/// Records "Bet Button" as the trigger of the buy dialog before publishing
		/// BuyButtonPayload.
		/// </summary>
		private void HandleNoMoreMoneyCase()
		{
			var bonusData = Resolve<IBonusData>();
			var buyCoinsAmount = bonusData.ReplenishCoinsStatusObj;

			bool isReplenishCoinsTriesLeft = buyCoinsAmount.IsReplenishCoinsTriesLeft;

			var metricsData = Resolve<IMetricsData>();
			metricsData.BuyDialogInitialTrigger = "Bet Button";

			Publish(new BuyButtonPayload());
		}

		/// <summary>
		/// Clears the spinning flag at once and disables the active spin button before asking for
		/// an immediate stop.
		/// </summary>
		private void OnStop()
		{
			_isSlotSpinning = false;

            if (_isGiftSpinsActive)
            {
                _giftSpinButtonCommand.IsEnabled = false;
            }
            else
            {
                _spinButtonCommand.IsEnabled = false;
            }
			Publish(new ImmediateSpinStopPayload());
		}

		/// <summary>
		/// Sets the most lines the balance allows at the current bet and spins at once; with a
		/// checked spin button OnSpin stops instead.
		/// </summary>
		private void OnMaxLines ()
		{
			int maxLines = GetMaxPossibleLines();

			UpdateCurrentLines(maxLines, true, true, true);
			OnSpin ();
		}

		/// <summary>
		/// Counts up from 1 to the user's max, keeping the last count whose total fits; e.g. bet 5,
		/// balance 42, max 20 gives 8, since 45 exceeds 42. It returns 1 even when one line is
		/// unaffordable, and the result is not rounded to the line step.
		/// </summary>
		private int GetMaxPossibleLines()
		{
			int maxLines = 1;

			for (int i = 1; i <= _userMaxLines; i++)
			{
				if (_currentBet*i > _userTotalBalance)
				{
					break;
				}

				maxLines = i;
			}

			return maxLines;
		}

		/// <summary>
		/// Locks the bar through the same payload others use, then asks for the paytable dialog of
		/// the current machine.
		/// </summary>
		private void OnPaytablePressed()
		{
			Publish(new UpdateButtonsStatePayload(false));
			Publish<BaseOpenDialogPayload>(new PaytableOpenDialogPayload(_currentMachineId, DialogPriority.Normal));
		}

		/// <summary>
		/// Shared path for bet changes: stores the bet, re-checks bet and line buttons outside gift
		/// mode, optionally stops win cycling, shows lines up to the current count with their
		/// animation, and plays the bet sound. The display timer restarts even when no lines were
		/// shown, so Update still publishes the hide payload 2 s later.
		/// </summary>
		private void UpdateCurrentBet(int currentBet, bool isWithSound, bool isDisplayLines, bool isDisableWinAnim)
		{
			UpdateCurrentBetValues(currentBet);

			if (!_isGiftSpinsActive)
			{
			EnableBetButtons(true);
			EnableLineButtons(true);
			}

			if (isDisableWinAnim)
			{
				Publish(new DisableWinCyclingSlotPayload());
			}

			if (isDisplayLines)
			{
				Publish(new DisplayLinesUpToSlotPayload(_currentLines));
				Publish(new DisplayLineAminationSlotPayload(_currentLines));
			}

			if (isWithSound)
			{
				Publish(new GeneralPlaySoundPayload("bet", true));
			}

			ResetDisplayLines();
			UpdateCurrentTotalBetLabel();
		}

		/// <summary>
		/// Writes through to the game manager so it matches the bar's bet; the label uses the short
		/// money format.
		/// </summary>
		private void UpdateCurrentBetValues(int currentBet)
		{
			_currentBet = currentBet;
			GameManager.CurrentBet = _currentBet;

			BetStatusText.text = Singleton<StringFormatter>.Default.FormatShortMoney(currentBet, true);
		}

		/// <summary>
		/// Mirrors UpdateCurrentBet for lines, with the line sound.
		/// </summary>
		private void UpdateCurrentLines(int currentLines, bool isWithSound, bool isDisplayLines, bool isDisableWinAnim)
		{
			UpdateCurrentLinesValues(currentLines);

			if (!_isGiftSpinsActive)
			{
			EnableBetButtons(true);
			EnableLineButtons(true);
			}

			if (isDisableWinAnim)
			{
				Publish(new DisableWinCyclingSlotPayload());
			}

			if (isDisplayLines)
			{
				Publish(new DisplayLinesUpToSlotPayload(currentLines));
				Publish(new DisplayLineAminationSlotPayload(currentLines));
			}

			if (isWithSound)
			{
				Publish(new GeneralPlaySoundPayload("line", true));
			}

			ResetDisplayLines();
			UpdateCurrentTotalBetLabel();
		}

		/// <summary>
		/// Invariant culture keeps the text independent of the device locale.
		/// </summary>
		private void UpdateCurrentLinesValues(int currentLines)
		{
			_currentLines = currentLines;
			GameManager.CurrentLines = _currentLines;

			LinesStatusText.text = currentLines.ToString (System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Total bet is bet times lines, e.g. 5 with 20 lines shows 100 in short money form.
		/// </summary>
		private void UpdateCurrentTotalBetLabel()
		{
                TotalBetStatusText.text = Singleton<StringFormatter>.Default.FormatShortMoney((_currentBet*_currentLines), true);
		}

		private void UpdateWinLabel(long win)
		{
			WinStatusText.text = Singleton<StringFormatter>.Default.FormatMoney(win, true);
		}
		
		/// <summary>
		/// Increase is enabled only when the next step is within _maxBetStep and its bet times
		/// current lines fits the balance; decrease whenever the step is above 1. E.g. at step 2 of
		/// max 3 with bets {1, 2, 5}, 20 lines and balance 90, step 3 costs 100, so increase is
		/// off. Passing false disables both.
		/// </summary>
		private void EnableBetButtons(bool isEnable)
		{
			bool isBetDecEnabled = false;
			bool isBetIncEnabled = false;

			if (isEnable)
			{
				int testBetValue = GetBetByBetStep(_currentBetStep + 1)*_currentLines;

				if (_currentBetStep + 1 <= _maxBetStep && testBetValue <= _userTotalBalance)
				{
					isBetIncEnabled = true;
				}

				isBetDecEnabled = (_currentBetStep > 1);
			}

			EnableButton(_betDecButtonCommand, isBetDecEnabled);
			EnableButton(_betIncButtonCommand, isBetIncEnabled);
		}

		/// <summary>
		/// At or above the max only decrease is on, at or below one step only increase, otherwise
		/// both; increase is then turned off if one more step would exceed the balance, e.g. bet 2,
		/// 15 lines, balance 38 gives 40.
		/// </summary>
		private void EnableLineButtons(bool isEnable)
		{
			if (isEnable)
			{
				if (_currentLines >= _userMaxLines)
				{
					EnableButton(_lineDecButtonCommand, true);
					EnableButton(_lineIncButtonCommand, false);
				}
				else if (_currentLines <= _currentLinesStep)
				{
					EnableButton(_lineDecButtonCommand, false);
					EnableButton(_lineIncButtonCommand, true);
				}
				else
				{
					EnableButton(_lineDecButtonCommand, true);
					EnableButton(_lineIncButtonCommand, true);
				}

				if (_currentBet*(_currentLines + _currentLinesStep) > _userTotalBalance)
				{
					EnableButton(_lineIncButtonCommand, false);
				}
			}
			else
			{
				EnableButton(_lineDecButtonCommand, false);
				EnableButton(_lineIncButtonCommand, false);
			}
		}
		
		/// <summary>
		/// Only the cached balance changes; buttons see it at their next check.
		/// </summary>
		private void OnMoneyUpdate(MoneyUpdatedPayload moneyUpdatedPayload)
		{
			_userTotalBalance = moneyUpdatedPayload.NewMoneyAmount;
		}

		/// <summary>
		/// Resets the spin controls as if the stop animation had finished.
		/// </summary>
		private void OnSpinError(SpinErrorPayload spinErrorPayload)
		{
			OnSpinStopAnimationEnded(new SpinStopAnimationEndedPayload(false));
		}

		/// Needed to solve a problem in action execution order.
		/// Otherwise it is not possible to guarantee that
		/// the buttons would be enabled after MaximumBetLines action
		private void OnMaximumBetLines(MaximumBetLinesPayload maximumBetLinesPayload)
		{
			// Unlike EnableAllButtons, this ignores gift mode and the spinning flag and touches
			// only the normal spin button.
			EnableBetButtons(true);
			EnableLineButtons(true);
			EnableButton(_spinButtonCommand, true);
			EnableButton(_maxLinesButtonCommand, true);
			EnableButton(_paytableButtonCommand, true);
		}
		
		/// <summary>
		/// A null command is skipped, so callers need not check whether one was created.
		/// </summary>
		private void EnableButton(IDelegateCommand buttonCommand, bool isEnabled)
		{ 
			if(buttonCommand != null)
				buttonCommand.IsEnabled = isEnabled;
		}

		/// <summary>
		/// Down and Up arrows or keypad 2 and 8 change the bet, Left and Right or keypad 4 and 6
		/// the lines, each acting once on press when its command is enabled and setting a repeat
		/// flag; release clears the flag and the shared timer. Space spins or stops on release when
		/// either spin command is enabled.
		/// </summary>
		private void GetKeyInputs()
		{
			if (Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.DownArrow))
			{
				if (_betDecButtonCommand.IsEnabled)
				{
					_isBetDownTicking = true;
					OnBetDecrease();
				}
			}
			if (Input.GetKeyUp(KeyCode.Keypad2) || Input.GetKeyUp(KeyCode.DownArrow))
			{
				_isBetDownTicking = false;
				_currentTickTime = 0f;
			}

			if (Input.GetKeyDown(KeyCode.Keypad8) || Input.GetKeyDown(KeyCode.UpArrow))
			{
				if (_betIncButtonCommand.IsEnabled)
				{
					_isBetUpTicking = true;
					OnBetIncrease();
				}
			}
			if (Input.GetKeyUp(KeyCode.Keypad8) || Input.GetKeyUp(KeyCode.UpArrow))
			{
				_isBetUpTicking = false;
				_currentTickTime = 0f;
			}

			if (Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.LeftArrow))
			{
				if (_lineDecButtonCommand.IsEnabled)
				{
					_isLineDownTicking = true;
					OnLineDecrease();
				}
			}
			if (Input.GetKeyUp(KeyCode.Keypad4) || Input.GetKeyUp(KeyCode.LeftArrow))
			{
				_isLineDownTicking = false;
				_currentTickTime = 0f;
			}

			if (Input.GetKeyDown(KeyCode.Keypad6) || Input.GetKeyDown(KeyCode.RightArrow))
			{
				if (_lineIncButtonCommand.IsEnabled)
				{
					_isLineUpTicking = true;
					OnLineIncrease();
				}
			}
			if (Input.GetKeyUp(KeyCode.Keypad6) || Input.GetKeyUp(KeyCode.RightArrow))
			{
				_isLineUpTicking = false;
				_currentTickTime = 0f;
			}

			if (Input.GetKeyUp(KeyCode.Space))
			{
				if (_spinButtonCommand.IsEnabled || _giftSpinButtonCommand.IsEnabled)
				{
					OnSpin();
				}
			}

			KeyInputTicks();
		}

		/// <summary>
		/// A bet repeat and a line repeat can fire in the same tick, but within each pair decrease
		/// takes precedence over increase; a repeat is skipped once its command is disabled.
		/// </summary>
		private void KeyInputTicks()
		{
			if (_isBetDownTicking || _isBetUpTicking || _isLineDownTicking || _isLineUpTicking)
			{
				_currentTickTime += Time.deltaTime;
			}

			if (_currentTickTime >= TimeBeforeTicking)
			{
				if (_currentTickTime >= TimeBeforeTicking + WaitTickTime)
				{
					if (_isBetDownTicking && _betDecButtonCommand.IsEnabled)
					{
						OnBetDecrease();
					}
					else if (_isBetUpTicking && _betIncButtonCommand.IsEnabled)
					{
						OnBetIncrease();
					}

					if (_isLineDownTicking && _lineDecButtonCommand.IsEnabled)
					{
						OnLineDecrease();
					}
					else if (_isLineUpTicking && _lineIncButtonCommand.IsEnabled)
					{
						OnLineIncrease();
					}
					_currentTickTime = TimeBeforeTicking;
				}
			}
		}

		/// <summary>
		/// Saves the bet step so the next Awake restores the matching bet from _betSteps.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();

			var localDataSettings = Resolve<ILocalDataSettings>();
			localDataSettings.LastUserBetStep = _currentBetStep;
		}
	}
}
