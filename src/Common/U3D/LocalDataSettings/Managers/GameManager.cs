/*
 * Holds per-session gameplay state such as bets, lines, the current machine, dialog flags, the
 * cheat number and the latest spin and level-up results, shared through IGameManager and
 * ISessionData. It listens on the messenger: level-up payloads are stored as they arrive, and each
 * game transition sets the current machine id and then, depending on the target state, overrides
 * it, syncs user data or records a bonus level total. Entering a slot clears the stored spin
 * results and publishes money and experience sync payloads. The constructor sets only the base
 * fields; Reset also restores bet, line and flag defaults.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

namespace  cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers
{

    [MessengerConsumer(typeof(IGameManager), true, false, true, InstantiateOnRegistration = true)]
    public class GameManager : IGameManager, ISessionData, IMessengerConsumer 
    {

        /// <summary>
        /// Only the machine id, cheat number and notification dictionary are set here; bets, lines
        /// and flags keep their type defaults (0, false, null) until Reset runs.
        /// </summary>
        public GameManager() {
            InitBaseFields();
        }

        #region IMessengerConsumer implementation
       
        public void Subscribe() {
            Singleton<IMessenger, Messenger>.Default.Subscribe<GameTransitionPayload>(OnGameTransition);
            Singleton<IMessenger, Messenger>.Default.Subscribe<LevelUpBonusObj>(OnLevelUp);
        } 
  
        #endregion

        public int CurrentMachineId { get; set; }
        public long TotalBonusLevelWin { get; set; }
        public int CurrentBet { get; set; }
        public int CurrentLines { get; set; }
        public int LastBet { get; set; }
        public int LastLines { get; set; }
        public int SessionSpinCount { get; set; }
        public int LastLobbyPage { get; set; }
        public bool IsDisplayingDialog { get; set; }
        public bool IsPurchaseInProgress { get; set; }
        public bool IsNoNetworkError { get; set; }
        public bool IsReloginInProgress { get; set; }
        public bool IsSpecialPurchaseDialogOpen { get; set; }
        public bool IsInitialPurchaseDialogOpened { get; set; }
        public bool IsBonusLevelSkipped { get; set; }

        public string CurrentCheatNumber { get; set; }
        /// <summary>
        /// Compares against the "-1" sentinel, so a null CurrentCheatNumber also counts as active.
        /// </summary>
        public bool IsCheatActive {
            get { return CurrentCheatNumber != NoCheatDefaultValue; }
        }
        
        public LevelUpBonusObj LevelUpObj { get; set; }
        public PlayLevelUpAnimationPayload PlayLevelUpAnimationPayload { get; set; }
        public SpinResultObj SpinResultObj { get; set; }
        public SpinResultObj[] FreeSpinsResults { get; set; }
        /// <summary>
        /// InitBaseFields replaces this with a new empty dictionary on construction and on every
        /// Reset, so references taken before a Reset still point at the old dictionary.
        /// </summary>
        public IDictionary<int, bool> GameNotificationState { get; private set; }

        public const int NoMachineId = -1;
        public const string NoCheatDefaultValue = "-1";

        public void SetNoCheat() {
            CurrentCheatNumber = NoCheatDefaultValue;
        }

        private void OnLevelUp(LevelUpBonusObj levelUpBonusObj)
        {
            LevelUpObj = levelUpBonusObj;
        }

        private void OnGameTransition(GameTransitionPayload gameTransitionPayload)
        {
            // The id is taken from the payload first and then overridden for Lobby; Slot,
            // BonusLevel and any other state keep the payload's id.
            CurrentMachineId = gameTransitionPayload.MachineId;

            switch (gameTransitionPayload.State)
            {
                case GameState.Lobby:
                    // -2 differs from NoMachineId (-1), so this value is not the same as the
                    // constructor's no-machine state.
                    CurrentMachineId = -2; // For SPIN OUT ONLY
                    break;
                case GameState.Slot:
                    LobbySync();
                    break;
                case GameState.BonusLevel:
                    // Get the total bonus level win
                    TotalBonusLevelWin = gameTransitionPayload.TotalBonusLevelWin;
                    break;
            }
        }

        /// <summary>
        /// Runs on the transition into a slot. It refreshes user data from currency, drops the
        /// previous spin results, then publishes money and experience sync payloads built with
        /// false; ExperienceManager handles the experience one.
        /// </summary>
        private void LobbySync() 
        {
            IUserData userData = IocManager.Default.Resolve<IUserData>();
            userData.SyncUserDataWithCurrency();
            SpinResultObj = null;
            FreeSpinsResults = null;

            Singleton<IMessenger, Messenger>.Default.Publish(new MoneySyncPayload(false));
            Singleton<IMessenger, Messenger>.Default.Publish(new ExperienceSyncPayload(false));
        }

        private void InitBaseFields() {
            CurrentMachineId = NoMachineId;
            CurrentCheatNumber = NoCheatDefaultValue;
            GameNotificationState = new Dictionary<int, bool>();
        }

        #region ISessionData implementation

        public void Reset() {
            InitBaseFields();
            TotalBonusLevelWin = 0;
            // After Reset, CurrentLines is 5 but LastLines is 1, while both bets start at 1.
            CurrentBet = 1;
            CurrentLines = 5;
            LastBet = 1;
            LastLines = 1; 
            SessionSpinCount = 0;
            LastLobbyPage = 0;
            IsDisplayingDialog = false;
            IsPurchaseInProgress = false;
            IsNoNetworkError = false;
            IsReloginInProgress = false;
            IsSpecialPurchaseDialogOpen = false;
            IsInitialPurchaseDialogOpened = false;
            IsBonusLevelSkipped = false;
            LevelUpObj = null;
            PlayLevelUpAnimationPayload = null;
            SpinResultObj = null;
            FreeSpinsResults = null;
        }
        #endregion
    }
}
