/*
 * Runs a five-stage bonus: team, coach, player, cheerleader, then game plan. Each stage is a
 * GameOfChampsElementsManager whose elements get click commands. In the first four stages a click
 * uses the next value from WinningsList, reveals and disables the stage's other elements, and
 * advances through ShowNext, while a click after the values run out ends the round. The final
 * stage routes clicks to LastElementLogic, which plays a scripted commentary and ends with a big
 * win or a loss. If WinningsList has exactly MaximumClicks entries, Initialize rebuilds it so that
 * a big win is the last entry. _lastManager, _currentElements and _soundToPlayOnClick describe the
 * active stage and always move on together.
 */
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cyreno.Infr.Client.Common.Slots.BonusLevel;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Assets.BonusLevels.GameOfChampsBonusLevel.Scripts
{
    public class GameOfChampsBonusManager : BonusLevelManager
    {
        /// <summary>
        /// Animator state played on each commentary line one second after it appears.
        /// </summary>
        private const string LastTextStateName = "CommentTxt_Disappear";

        /// <summary>
        /// Length of WinningsList when InitGame ran, which is after any rebuild in
        /// InitBigWinRandomizer.
        /// </summary>
        private int _mGameStepsNum;
        /// <summary>
        /// Index of the next value to pay out; the final stage also uses it to read the big-win
        /// value.
        /// </summary>
        private int _mCurStepNum;
        private int _bigWin;
        /// <summary>
        /// Elements of the active stage; ShowRemaining walks this array.
        /// </summary>
        private GameOfChampsElement[] _currentElements;
        /// <summary>
        /// Stage that the next ShowNext call leaves; it starts at TeamManager in Start.
        /// </summary>
        private ManagerType _lastManager;
        private string _soundToPlayOnClick;
        /// <summary>
        /// The order of these values matches the stage order that ShowNext follows.
        /// </summary>
        private enum ManagerType
        {
            TeamManager,
            CoachManager,
            PlayerManager,
            Cheerleadermanager,
            PlanManager
        }

        public GameOfChampsElementsManager TeamManager;
        public GameOfChampsElementsManager CoachManager;
        public GameOfChampsElementsManager PlayerManager;
        public GameOfChampsElementsManager Cheerleadermanager;
        public GameOfChampsElementsManager PlanManager;
        public GameOfChampsTextManager TextManager;

        // Logic

        public override void Initialize()
        {
            base.Initialize();

            // The rebuild runs before InitGame so that _mGameStepsNum counts the rebuilt list.
            if (WinningsList.Count == MaximumClicks)
            {
                LogHelper.Log(LogOperationType.Trace, "Big Win !!!", LogTarget.Console);
                InitBigWinRandomizer();
            }

            InitGame();
        }

        /// <summary>
        /// Replaces WinningsList with MaximumClicks - 1 generated values plus _bigWin appended
        /// last.
        /// </summary>
        private void InitBigWinRandomizer()
        {
            var gameMachine = LobbyData.GetMachineById(GameMan.CurrentMachineId);
            var slotMachine = AppConfig.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(GameMan.CurrentMachineId);
            // Settings come from the bonus round stored under key 1 for the current machine.
            var slotBonusRound = slotMachine.SlotBonusRoundsById[1];
            var clickFactor = slotBonusRound.ClicksFactor;
            var winFactor = slotBonusRound.WinsFactor;

            var bet = GameMan.LastBet;
            var lines = GameMan.LastLines;
            // The bonus win is expressed in bets and then per line. For example, a win of 1000
            // with a bet of 10 gives totalWin 100, and with 20 lines luck is 5, while _bigWin
            // becomes 50.
            var totalWin = (GameMan.TotalBonusLevelWin / bet);
            var luck = totalWin / lines;
            // Half of totalWin, truncated toward zero by the cast.
            _bigWin = (int)(totalWin * 0.5);

            Randomizer = BonusLevelRandomizerFactory.GetSlotsClubRandomizer(gameMachine.BonusMin, gameMachine.BonusMax,
                luck, MinimumClicks, MaximumClicks, _bigWin);

            // One slot is held back so the list reaches MaximumClicks again once _bigWin is
            // appended.
            var newMaxClicks = MaximumClicks - 1;
            WinningsList = Randomizer.GetWinnings(_bigWin, newMaxClicks, false, winFactor);

            // The big win sits last, where the final stage reads it with the index left over from
            // the earlier stages.
            WinningsList.Add(_bigWin);

            LogHelper.Log(LogOperationType.Trace, "Bonus Total Win : " + totalWin + " Big Win: " + _bigWin + " Luck: " + luck + " Clicks: " + WinningsList.Count, LogTarget.Console);
            DebugList(WinningsList, "Steps");

            WinningsLastPass();
            DebugList(WinningsList, "Steps after last pass");
        }

        /// <summary>
        /// Wires the first stage here, so the team elements respond only after Start has run.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.Background, true, true, true, 0));

            InitElementClicks(TeamManager.Elements);
            _lastManager = ManagerType.TeamManager;
            _soundToPlayOnClick = GameOfChampsBonusSoundKeys.Team;
        }

        private void InitGame()
        {
            _mGameStepsNum = WinningsList.Count;
            _mCurStepNum = 0;
        }

        /// <summary>
        /// Makes these elements the active stage and routes their clicks to CheckLogic.
        /// </summary>
        private void InitElementClicks(GameOfChampsElement[] elements)
        {
            _currentElements = elements;
            foreach (var elemnet in elements)
            {
                var cmd = elemnet.gameObject.CreateCommand<GameOfChampsElement>(CheckLogic);
                cmd.CommandParameter = elemnet;
            }
        }

        /// <summary>
        /// Same wiring as InitElementClicks, but clicks go to LastElementLogic; ShowNext uses it
        /// only for the game-plan stage.
        /// </summary>
        private void InitLastElementClicks(GameOfChampsElement[] elements)
        {
            _currentElements = elements;

            foreach (var elemnet in elements)
            {
                var cmd = elemnet.gameObject.CreateCommand<GameOfChampsElement>(LastElementLogic);
                cmd.CommandParameter = elemnet;
            }
        }

        /// <summary>
        /// Each element is cleared first, so a second click on it is ignored.
        /// </summary>
        private void CheckLogic(GameOfChampsElement sender)
        {
            if (sender.IsClickable)
            {
                sender.IsClickable = false;

                if (_mCurStepNum < _mGameStepsNum)
                {
                    Publish(new SlotBonusPlaySoundPayload(_soundToPlayOnClick, false, true, false, 0));

                    var winValue = WinningsList[_mCurStepNum];
                    sender.PlayState(GameOfChampsElement.State.Win);
                    sender.Text.UpdateWinText(winValue.ToString());
                    sender.Text.ShowWinText(false, false);
                    sender.ShowWinEffect();

                    // Reveals and disables the other elements before UpdateScorePanel and the
                    // stage change.
                    ShowRemaining(true);
                    UpdateScorePanel(winValue);
                    _mCurStepNum++;

                    // ShowNext waits before swapping stages, so the revealed stage stays visible
                    // for 2 seconds.
                    StartCoroutine(ShowNext());
                }
                else
                {
                    Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.Referee, false, true, false, 0));

                    sender.PlayState(GameOfChampsElement.State.Pressed);
                    sender.ShowLoseObject();
                    // On a loss the other elements show only lose text, with no missed object.
                    ShowRemaining(false);
                    Invoke("ShowEndMsg", BonusEndMsgTime);
                }
            }
        }

        /// <summary>
        /// Both outcomes play the commentary and clear the stage; the only difference is whether a
        /// win or a lose script runs and how it ends. The click sound plays first, followed by the
        /// Background payload and then the Background2 payload.
        /// </summary>
        private void LastElementLogic(GameOfChampsElement sender)
        {
            if (sender.IsClickable)
            {
                sender.IsClickable = false;

                Publish(new SlotBonusPlaySoundPayload(_soundToPlayOnClick, false, true, false, 0));
                Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.Background, true, false, true, 0));
                Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.Background2, true, true, true, 0));

                // If a value is left, the round ends in a win, and ShowFinelAnimation reads that
                // value at WinningsList[_mCurStepNum].
                if (_mCurStepNum < _mGameStepsNum)
                {
                    TextManager.SetTexts(false);
                    // ShowNext, now in the PlanManager case, clears the stage while the commentary
                    // coroutine runs alongside it.
                    StartCoroutine(ShowNext());
                    StartCoroutine(ShowFinelAnimation(false));
                }
                else
                {
                    TextManager.SetTexts(true);
                    StartCoroutine(ShowNext());
                    StartCoroutine(ShowFinelAnimation(true));
                }
            }
        }

        /// <summary>
        /// Sets every still-clickable element in the stage to Unpressed and disables it. With
        /// showMissedObj, the first such element picks at random: 0 shows the missed object and
        /// every later element shows lose text, while 1 shows lose text and every later element
        /// shows the missed object. Either way, exactly one element shows one kind and the rest
        /// show the other.
        /// </summary>
        private void ShowRemaining(bool showMissedObj)
        {
            var showMissedSet = false;
            var showLoseSet = false;
            foreach (var elemnet in _currentElements)
            {
                if (elemnet.IsClickable)
                {
                    elemnet.PlayState(GameOfChampsElement.State.Unpressed);

                    if (showMissedObj)
                    {
                        if (!showMissedSet && !showLoseSet)
                        {
                            var random = Random.Range(0, 2);
                            if (random == 0)
                            {
                                elemnet.ShowMissedObject();
                                showMissedSet = true;
                            }
                            else
                            {
                                showLoseSet = true;
                                elemnet.Text.UpdateLoseText(GetRandomRemaining().ToString());
                                elemnet.Text.ShowLoseText();
                            }
                        }
                        else if (!showMissedSet && showLoseSet)
                        {
                            elemnet.ShowMissedObject();
                        }
                        else
                        {
                            elemnet.Text.UpdateLoseText(GetRandomRemaining().ToString());
                            elemnet.Text.ShowLoseText();
                        }
                    }
                    else
                    {
                        elemnet.Text.UpdateLoseText(GetRandomRemaining().ToString());
                        elemnet.Text.ShowLoseText();
                    }

                    elemnet.IsClickable = false;
                }
            }
        }

        /// <summary>
        /// For the first four stages it waits 2 seconds, plays the disappear animations, and waits
        /// 1 second. It then swaps the active stage, rewires clicks, and sets the next click sound.
        /// From the plan stage it only plays the disappear animations.
        /// </summary>
        IEnumerator ShowNext()
        {
            switch (_lastManager)
            {
                case ManagerType.TeamManager:
                    yield return new WaitForSeconds(2);
                    PlayDisappearAnimations(TeamManager.GetComponent<GameOfChampsElementsManager>());
                    yield return new WaitForSeconds(1);
                    TeamManager.gameObject.SetActive(false);
                    CoachManager.gameObject.SetActive(true);
                    InitElementClicks(CoachManager.Elements);
                    _lastManager = ManagerType.CoachManager;
                    _soundToPlayOnClick = GameOfChampsBonusSoundKeys.Coach;
                    break;

                case ManagerType.CoachManager:
                    yield return new WaitForSeconds(2);
                    PlayDisappearAnimations(CoachManager.GetComponent<GameOfChampsElementsManager>());
                    yield return new WaitForSeconds(1);
                    CoachManager.gameObject.SetActive(false);
                    PlayerManager.gameObject.SetActive(true);
                    InitElementClicks(PlayerManager.Elements);
                    _lastManager = ManagerType.PlayerManager;
                    _soundToPlayOnClick = GameOfChampsBonusSoundKeys.Player;
                    break;

                case ManagerType.PlayerManager:
                    yield return new WaitForSeconds(2);
                    PlayDisappearAnimations(PlayerManager.GetComponent<GameOfChampsElementsManager>());
                    yield return new WaitForSeconds(1);
                    PlayerManager.gameObject.SetActive(false);
                    Cheerleadermanager.gameObject.SetActive(true);
                    InitElementClicks(Cheerleadermanager.Elements);
                    _lastManager = ManagerType.Cheerleadermanager;
                    _soundToPlayOnClick = GameOfChampsBonusSoundKeys.Cheerleader;
                    break;

                case ManagerType.Cheerleadermanager:
                    yield return new WaitForSeconds(2);
                    PlayDisappearAnimations(Cheerleadermanager.GetComponent<GameOfChampsElementsManager>());
                    yield return new WaitForSeconds(1);
                    Cheerleadermanager.gameObject.SetActive(false);
                    PlanManager.gameObject.SetActive(true);
                    InitLastElementClicks(PlanManager.Elements);
                    _lastManager = ManagerType.PlanManager;
                    _soundToPlayOnClick = GameOfChampsBonusSoundKeys.Gameplan;
                    break;

                case ManagerType.PlanManager:
                    PlayDisappearAnimations(PlanManager.GetComponent<GameOfChampsElementsManager>());
                    yield return new WaitForSeconds(1);
                    break;
            }
        }

        /// <summary>
        /// Elements left Unpressed play UnpressedDisappear and all others play Disappear, based on
        /// the state each element last played. Then each element's effects are hidden and the stage
        /// text fades out.
        /// </summary>
        private void PlayDisappearAnimations(GameOfChampsElementsManager elementsManager)
        {
            foreach (var elemnet in elementsManager.Elements)
            {
                if (elemnet._currentState == GameOfChampsElement.State.Unpressed)
                {
                    elemnet.PlayState(GameOfChampsElement.State.UnpressedDisappear);
                }
                else
                {
                    elemnet.PlayState(GameOfChampsElement.State.Disappear);
                }
                elemnet.Hide();
            }

            elementsManager.HideText();
        }

        /// <summary>
        /// Each commentary line takes 2 seconds: a 1-second wait, a woosh, the line appearing,
        /// another 1-second wait, then its disappear state. A 5-line script therefore runs 10
        /// seconds before the outcome.
        /// </summary>
        IEnumerator ShowFinelAnimation(bool isLosing)
        {
            foreach (var txt in TextManager.Texts)
            {
                yield return new WaitForSeconds(1);
                PlayRandomWoosh();
                txt.Key.gameObject.SetActive(true);
                yield return new WaitForSeconds(1);
                txt.Value.Play(LastTextStateName);
            }


            if (isLosing)
            {
                TextManager.GameLose.SetActive(true);
                Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.BonusLose, false, true, false, 0));
                // The loss waits 2 seconds longer than usual before the end message.
                Invoke("ShowEndMsg", BonusEndMsgTime + 2);
            }
            else
            {
                Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.BigWin, false, true, false, 0));

                // LastElementLogic only passes false when _mCurStepNum < _mGameStepsNum, so this
                // index is within the list.
                var winValue = WinningsList[_mCurStepNum];
                TextManager.ShowBigWin(winValue);
                UpdateScorePanel(winValue);

                // The win path waits 5 extra seconds, leaving time for the trophy sequence in
                // GameOfChampsTextManager.
                Invoke("ShowEndMsg", BonusEndMsgTime + 5);
            }
        }

        private void PlayRandomWoosh()
        {
            // Gives 0, 1 or 2, one value per woosh sound.
            var randWoosh = Random.Range(0, 3);
            switch (randWoosh)
            {
                case 0:
                    Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.Woosh1, false, true, false, 0));
                    break;

                case 1:
                    Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.Woosh2, false, true, false, 0));
                    break;

                case 2:
                    Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.Woosh3, false, true, false, 0));
                    break;
            }
        }
    }

    /// <summary>
    /// Confetti is published by GameOfChampsTextManager, not by the manager.
    /// </summary>
    public class GameOfChampsBonusSoundKeys
    {
        public const string Background = "background";
        public const string Background2 = "background2";
        public const string Cheerleader = "cheerleader";
        public const string Coach = "coach";
        public const string Gameplan = "gameplan";
        public const string Player = "player";
        public const string Team = "team";
        public const string Confetti = "confetti";
        public const string Referee = "referee";
        public const string BonusLose = "bonus_lose";
        public const string BigWin = "big_win";
        public const string Woosh1 = "woosh1";
        public const string Woosh2 = "woosh2";
        public const string Woosh3 = "woosh3";
    }
}
