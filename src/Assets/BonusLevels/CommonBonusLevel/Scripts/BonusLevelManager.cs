/*
 * Base for bonus-level scenes. On Initialize it resolves shared services, prepares the hidden
 * end-of-bonus label and builds the list of per-click winnings that the subclass then plays out.
 * The winnings come from a randomizer fed with the server's total bonus win measured in bets.
 * WinningsLastPass then breaks up equal neighbours and the checkpoints are recomputed. Subclasses
 * turn WinningsList into win objects with the SetGet methods, push gains to the score panel and
 * call EndBonus, which credits the total win to the balance and opens the end dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using cyreno.Infr.Client.Common.Slots.BonusLevel;
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts
{
    /// <summary>
    /// Abstract scene manager; a concrete bonus level derives from it and drives play using the
    /// protected lists and helpers below.
    /// </summary>
    public abstract class BonusLevelManager : SceneManagerBase
    {
        /// <summary>
        /// Text written into the end label by InitEndMsg; a subclass can change it before
        /// Initialize runs.
        /// </summary>
        protected string BonusEndMsg = "Bonus Round Over";
        protected IConfigurationManager AppConfig;
        protected IGameManager GameMan;
        protected ILobbyData LobbyData;
        protected AnimationTimeParameters AnimationTimes;
        protected BitMapLabel BonusEndTextLabel;
        protected Animation BonusEndTextAnimation;
        /// <summary>
        /// Seconds read from configuration by InitEndMsg; BonusCloseTime is the delay ShowEndMsg
        /// waits before calling EndBonus.
        /// </summary>
        protected float BonusEndMsgTime;
        protected float BonusCloseTime;

        /// <summary>
        /// Click bounds of the machine's bonus round, passed to the randomizer and kept for
        /// subclasses.
        /// </summary>
        protected int MinimumClicks;
        protected int MaximumClicks;

        protected SlotsClubBonusLevelRandomizer Randomizer;

        /// <summary>
        /// Public field assigned from outside; UpdateScorePanel forwards every gain to it, so it
        /// must be set before play starts.
        /// </summary>
        public BonusScorePanel ScorePanel;

        private bool _isSkippingBonusLevel = true;

        /// <summary>
        /// Complete List of Winnings
        /// </summary>
        protected List<int> WinningsList = new List<int>();

        /// <summary>
        /// Winnings with Checkpoints
        /// </summary>
        protected List<int> WinningsCheckpointsList = new List<int>();

        /// <summary>
        /// Paged Triplicates
        /// </summary>
        protected List<WinObject> WinnigsObjectsList = new List<WinObject>();

        protected BonusLevelManager()
        {
        }

        // ReSharper disable once InconsistentNaming
        protected int CurrentMachineId
        {
            get;
            private set;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Tells the side panel to switch to its bonus-level state each time this object is
            // enabled.
            Publish(new SidePanelSwitchPayload(GameState.BonusLevel));

        }

        public override void Subscribe()
        {
            base.Subscribe();

            // Back transitions that do not come from the bonus end are recorded as a skipped bonus
            // level.
            Subscribe<TransitionBackPayload>(OnTransitionBackEvent);
        }

        private void OnTransitionBackEvent(TransitionBackPayload objTransitionBackPayload)
        {
            // A back transition raised by the normal end of the bonus is not a skip, so the flag
            // is left alone.
            if (objTransitionBackPayload.IsFromBonusEnd)
            {
                return;
            }

            IGameManager gameManager = Resolve<IGameManager>();

            gameManager.IsBonusLevelSkipped = true;
        }

        public override void Initialize()
        {
            IGameManager gameManager = Resolve<IGameManager>();
            ILobbyData lobbyData = Resolve<ILobbyData>();

            // Looks up the lobby entry for the machine the game manager reports as current and
            // keeps its Id locally.
            MachineObj machineObj = lobbyData.GetMachineById(gameManager.CurrentMachineId);


            CurrentMachineId = machineObj.Id;

            // Order matters: InitResolves fills AppConfig, GameMan, LobbyData and AnimationTimes,
            // and InitEndMsg and InitRandomizer both read them.
            InitResolves();
            InitEndMsg();
            InitRandomizer();

            // GameMan is set by InitResolves above, so this publish must stay after it.
            Publish(new LoadSlotBonusSoundsPayload(GameMan.CurrentMachineId));
        }

        private void InitResolves()
        {
            // Make Resolves
            AppConfig = Resolve<IConfigurationManager>();
            GameMan = Resolve<IGameManager>();
            LobbyData = Resolve<ILobbyData>();

            AnimationTimes = AppConfig.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;
        }

        private void InitEndMsg()
        {
            // Both delays are looked up by name in the configured animation times.
            BonusEndMsgTime = AnimationTimes.AnimationTimesByName["BonusEndMsg"];
            BonusCloseTime = AnimationTimes.AnimationTimesByName["BonusClose"];

            // GameObject.Find only finds active objects at this hierarchy path; if the label is
            // missing or inactive it returns null and this line throws.
            BonusEndTextLabel = GameObject.Find("GameOverFontRenderer/Label GameOver").gameObject.GetComponent<BitMapLabel>();
            BonusEndTextAnimation = BonusEndTextLabel.gameObject.GetComponent<Animation>();

            BonusEndTextLabel.text = BonusEndMsg;
            // The end message stays hidden until ShowEndMsg enables it and plays its animation.
            BonusEndTextLabel.enabled = false;
        }

        protected void InitRandomizer()
        {

            MachineObj machineObj = LobbyData.GetMachineById(GameMan.CurrentMachineId);

            SlotMachine slotMachine = AppConfig.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(GameMan.CurrentMachineId);

            // All round parameters below come from the bonus round entry keyed 1.
            SlotBonusRound slotBonusRound = slotMachine.SlotBonusRoundsById[1];

            MinimumClicks = slotBonusRound.MinClicks;
            MaximumClicks = slotBonusRound.MaxClicks;

            int maxCheckpoints = slotBonusRound.MaxCheckPoints;

            int minLeftOverItems = slotBonusRound.MinLeftOverItems;

            int maxCheckpointSpcaing = slotBonusRound.MaxCheckPointsSpacing;

            double clicksFactor = slotBonusRound.ClicksFactor;

            double winsFactor = slotBonusRound.WinsFactor;

            int moneyBet = GameMan.LastBet;

            // Win measured in bets, using integer division: a TotalBonusLevelWin of 5000 with
            // LastBet 10 gives 500.
            long totalBonusLevelWin = GameMan.TotalBonusLevelWin/moneyBet;

            int randomFactor = GameMan.LastLines;

            // Luck is that figure per played line, again truncated: 500 over 20 lines gives 25.
            long luck = totalBonusLevelWin/randomFactor;

            Randomizer = BonusLevelRandomizerFactory.GetSlotsClubRandomizer(machineObj.BonusMin, machineObj.BonusMax, luck, MinimumClicks, MaximumClicks, totalBonusLevelWin);

            Randomizer.SetupDebug(Debug.LogWarning);

            // Number of clicks the round lasts; the winnings list gets one value per click.
            int stepCount = Randomizer.GetClicksCount(clicksFactor);

            WinningsList = Randomizer.GetWinnings(totalBonusLevelWin, stepCount, false, winsFactor);

            // This first checkpoint pass only feeds the debug log below and is replaced after
            // WinningsLastPass. The first argument is an integer quotient, so 12 clicks and 3 max
            // checkpoints give 4.
            WinningsCheckpointsList = Randomizer.AddCheckpoints(stepCount/maxCheckpoints, WinningsList, maxCheckpoints, minLeftOverItems, maxCheckpointSpcaing);

            LogHelper.Log(LogOperationType.Trace, "Bonus Total Win: " + totalBonusLevelWin + " Luck: " + luck + " Clicks: " + WinningsList.Count + " Checkpoints: " + stepCount/maxCheckpoints, LogTarget.Console);

            DebugList(WinningsList, "Steps");
            DebugList(WinningsCheckpointsList, "Steps with checkpoints");

            // Adjusts WinningsList in place so that equal neighbouring values are pulled apart
            // while the sum stays the same.
            WinningsLastPass();

            // Recomputes checkpoints from the adjusted list so that WinningsCheckpointsList
            // matches the final winnings.
            WinningsCheckpointsList = Randomizer.AddCheckpoints(stepCount/maxCheckpoints, WinningsList, maxCheckpoints, minLeftOverItems, maxCheckpointSpcaing);

            DebugList(WinningsList, "Steps after last pass");
            DebugList(WinningsCheckpointsList, "Steps with checkpoints after last pass");
        }

        /// <summary>
        /// Return a random winning scaled by 30%-130%, at least 1
        /// </summary>
        /// <returns></returns>
        protected int GetRandomRemaining()
        {
            // The int overload of UnityEngine.Random.Range excludes its upper bound, so the index
            // runs from 0 to Count - 2, or is 0 for a one-item list. The float range includes both
            // ends. Example: an element of 40 scaled by 0.5 gives 20, and the cast truncates
            // toward zero.
            int randomRemaining = (int) (WinningsList[UnityEngine.Random.Range(0, WinningsList.Count - 1)]*UnityEngine.Random.Range(0.3f, 1.3f));

            // Values below 1 are raised to 1, so the result is never zero; for example, 1 scaled
            // by 0.3 truncates to 0 and becomes 1.
            if (randomRemaining < 1)
            {
                randomRemaining = 1;
            }

            return randomRemaining;
        }

        /// <summary>
        /// The panel keeps the running total, so scoreAdd is the increment, not the new score.
        /// </summary>
        protected void UpdateScorePanel(long scoreAdd)
        {
            ScorePanel.UpdateScore(scoreAdd);
        }


        // ReSharper disable once TooManyArguments
        protected void SetGetPagedTriplicateObjects(int loseObjectsCount, int[] types, int loseType, int itemsPerPage, int countItemsForCheckpoint)
        {
            // Both SetGet methods need Randomizer and the final WinningsList, so they must be
            // called after Initialize; each one replaces WinnigsObjectsList.
            WinnigsObjectsList = Randomizer.GetPagedTriplicatedObjects(WinningsList, loseObjectsCount, types, loseType, itemsPerPage, countItemsForCheckpoint);

            DebugList<WinObject>(WinnigsObjectsList, "Steps of WinnigsObjects");
        }

        protected void SetGetTriplicateObjects(int loseObjectsCount, int[] types, int lostType)
        {
            WinnigsObjectsList = Randomizer.GetTriplicateObjects(WinningsList, loseObjectsCount, types, lostType);

            DebugList(WinnigsObjectsList, "Steps of WinnigsObjects");
        }

        private void ShowEndMsg()
        {
            BonusEndTextLabel.enabled = true;
            BonusEndTextAnimation.Play();

            // Invoke looks EndBonus up by name after BonusCloseTime seconds, so renaming EndBonus
            // breaks this call without a compile error.
            Invoke("EndBonus", BonusCloseTime);
        }

        protected void EndBonus()
        {
            _isSkippingBonusLevel = false;

            Publish(new UpdateButtonsStatePayload(false));

            IGameManager gameManager = Resolve<IGameManager>();
            IMoneyManager moneyManager = Resolve<IMoneyManager>();
            // Credits the whole bonus win reported by the server at once, regardless of how much
            // the score panel has shown.
            moneyManager.AddToBalance(gameManager.TotalBonusLevelWin, false, true);

            // The end dialog receives the total win, the bet and the machine id from the game
            // manager.
            Publish<BaseOpenDialogPayload>(new EndBonusOpenDialogPayload(DialogPriority.Normal, gameManager.TotalBonusLevelWin, gameManager.LastBet, gameManager.CurrentMachineId));
        }


        /// <summary>
        /// Where two neighbouring winnings are equal, move part of the biggest winning onto the duplicate
        /// </summary>
        protected void WinningsLastPass()
        {
            // Each index is compared first with its right neighbour and then with its left one. On
            // a match, an amount is moved from the first element equal to GetMaxValue() onto the
            // matched element, so the list sum is unchanged. Example: for [5, 5, 9], i = 0
            // matches, the maximum 9 sits at index 2, and a random change of 4 gives [5, 9, 5]; no
            // later comparison then matches.
            for (int i = 0; i < WinningsList.Count; i++)
            {
                if (i + 1 < WinningsList.Count)
                {
                    if (WinningsList[i] == WinningsList[i + 1])
                    {
                        int indexOfBiggestNumber = WinningsList.IndexOf(WinningsList.GetMaxValue());

                        // When the maximum is above 2, the change is drawn from an exclusive int
                        // range, for example 2 to 7 for a maximum of 9; otherwise a single unit is
                        // moved.
                        if (WinningsList[indexOfBiggestNumber] > 2)
                        {
                            int randomChange = UnityEngine.Random.Range(2, WinningsList[indexOfBiggestNumber]-1);


                            WinningsList[indexOfBiggestNumber] = WinningsList[indexOfBiggestNumber] - randomChange;
                            WinningsList[i+1] = WinningsList[i+1] + randomChange;
                        }
                        else
                        {
                            WinningsList[indexOfBiggestNumber] = WinningsList[indexOfBiggestNumber] - 1;
                            WinningsList[i + 1] = WinningsList[i + 1] + 1;
                        }
                        

                    }
                }

                // The left-neighbour check still runs after a right-neighbour move at the same
                // index, and it compares the values as just changed.
                if (i - 1 > -1)
                {
                    if (WinningsList[i] == WinningsList[i - 1])
                    {
                        int indexOfBiggestNumber = WinningsList.IndexOf(WinningsList.GetMaxValue());

                        if (WinningsList[indexOfBiggestNumber] > 2)
                        {
                            int randomChange = UnityEngine.Random.Range(2, WinningsList[indexOfBiggestNumber] - 1);


                            WinningsList[indexOfBiggestNumber] = WinningsList[indexOfBiggestNumber] - randomChange;
                            WinningsList[i] = WinningsList[i] + randomChange;
                        }
                        else
                        {
                            WinningsList[indexOfBiggestNumber] = WinningsList[indexOfBiggestNumber] - 1;
                            WinningsList[i] = WinningsList[i] + 1;
                        }

                    }
                }

            }

        }

        /// <summary>
        /// Appends every element followed by ', ' and logs the result at trace level to the
        /// console; being generic, it serves both int and WinObject lists.
        /// </summary>
        protected void DebugList<T>(List<T> list, string listName)
        {
            string debugList = string.Empty;

            for (int i = 0; i < list.Count; i++)
            {
                debugList += list[i] + ", ";
            }

            LogHelper.Log(LogOperationType.Trace, listName + " = " + debugList, LogTarget.Console);
        }
    }
}
