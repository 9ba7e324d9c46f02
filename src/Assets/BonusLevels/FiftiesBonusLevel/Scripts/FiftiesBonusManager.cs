/*
 * Runs a cake-picking bonus in rooms, one group of cakes per character, moving from Elvis to
 * Marylin to Dean. Initialize collects each group's CakeManagers, attaches a press command to
 * every cake that routes to CheckLogic, shows only the Elvis group, and splits the total bonus win
 * into one list of prizes per room. Inside a room, each click reveals the next prize in that list.
 * The first click after the list runs out shows the paparazzi and fake amounts on the untouched
 * cakes, then fades to the next group; in the last room that click ends the bonus. CheckLogic,
 * ChangeCakes and the fake-amount code share the room, step and character fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Helpers;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;

namespace cyreno.SlotsClub.Assets.BonusLevels.FiftiesBonusLevel.Scripts
{
    public class FiftiesBonusManager : BonusLevelManager
    {
        /// <summary>
        /// None is passed only to turn every head Off when the bonus ends.
        /// </summary>
        public enum Characters{Elvis,Marylin,Dean,None}

        public GameObject ElvisCakes;
        public GameObject MarylinCakes;
        public GameObject DeanCakes;
        public GameObject Fader;
        public CharacterHeadManager HeadManager;

        /// <summary>
        /// Number of prizes in the current room; _mCurStepNum counts how many of them have been
        /// revealed so far.
        /// </summary>
        int _mGameStepsNum;
        int _mCurStepNum;
        /// <summary>
        /// The outer index is the room and the inner index is the order in which prizes are
        /// revealed.
        /// </summary>
        private List<List<int>> AllWins;
        private int _currentRoom;
        private Characters _currentCharacter;

        private CakeManager[] _elvisCakeManagers;
        private CakeManager[] _marylinCakeManagers;
        private CakeManager[] _deanCakeMangers;

        private List<CakeButtonsCommand> _elvisCakeCommands;
        private List<CakeButtonsCommand> _marylinCakeCommands;
        private List<CakeButtonsCommand> _deanCakeCommands;
        /// <summary>
        /// Lets CheckLogic find the command that belongs to the cake that was clicked.
        /// </summary>
        private Dictionary<CakeManager, CakeButtonsCommand> _allCakeCommands;
        
        /// <summary>
        /// Character indexes 0–4 not yet revealed in the current group, drawn without replacement
        /// and refilled whenever the group changes.
        /// </summary>
        private List<int> characterIndex;
        /// <summary>
        /// The last fake amount shown, used to avoid showing the same value twice in a row.
        /// </summary>
        private int _previousRemaining;

        public override void Initialize()
        {
            base.Initialize();
            // These three lookups must run before the Marylin and Dean groups are deactivated
            // below, because GetComponentsInChildren skips inactive objects by default.
            _elvisCakeManagers = ElvisCakes.GetComponentsInChildren<CakeManager>();
            _marylinCakeManagers = MarylinCakes.GetComponentsInChildren<CakeManager>();
            _deanCakeMangers = DeanCakes.GetComponentsInChildren<CakeManager>();

            _elvisCakeCommands = new List<CakeButtonsCommand>();
            _marylinCakeCommands = new List<CakeButtonsCommand>();
            _deanCakeCommands = new List<CakeButtonsCommand>();
            _allCakeCommands = new Dictionary<CakeManager, CakeButtonsCommand>();
            InitButtonCommands();
            _currentCharacter = Characters.Elvis;
            MarylinCakes.SetActive(false);
            DeanCakes.SetActive(false);
            ResetCharacterIndex();
            InitGame();
        }

        protected override void Start()
        {
            base.Start();
            this.Publish(new SlotBonusPlaySoundPayload(FiftiesBonusSoundKeys.Background, true, true, true, 0));
        }

        private void InitButtonCommands()
        {
            foreach (var c in _elvisCakeManagers)
            {
                var cmd = (CakeButtonsCommand)c.gameObject.CreateFiftiesCakeButtonCommand<CakeManager>(CheckLogic);
                cmd.CommandParameter = c;
                _elvisCakeCommands.Add(cmd);
                // Dictionary.Add throws if the same cake is found in two groups.
                _allCakeCommands.Add(c,cmd);
            }

            foreach (var c in _marylinCakeManagers)
            {
                var cmd = (CakeButtonsCommand)c.gameObject.CreateFiftiesCakeButtonCommand<CakeManager>(CheckLogic);
                cmd.CommandParameter = c;
                _marylinCakeCommands.Add(cmd);
                _allCakeCommands.Add(c, cmd);
            }

            foreach (var c in _deanCakeMangers)
            {
                var cmd = (CakeButtonsCommand)c.gameObject.CreateFiftiesCakeButtonCommand<CakeManager>(CheckLogic);
                cmd.CommandParameter = c;
                _deanCakeCommands.Add(cmd);
                _allCakeCommands.Add(c, cmd);
            }
        }

        private void InitGame()
        {

            // The total win is expressed in units of the last bet and truncated, so a win of 500
            // on a bet of 25 gives 20.
            int totalWins = (int)(GameMan.TotalBonusLevelWin / GameMan.LastBet);
            int[] numberOfRooms = { 1, 0, 1 };
            int[] numberOfCakesPerRooms = { 4 };
            float avarageWin = totalWins / GameMan.LastLines;

            AllWins = Randomizer.GetWinsSplittedToRooms(totalWins, numberOfRooms, numberOfCakesPerRooms, avarageWin);
            // Adjacent duplicates are spread apart first, then entries below 1 are dropped.
            FixAllWins();
            _currentRoom = 0;
            // Set from room 0's list after zeros have been removed.
            _mGameStepsNum = GetTotalSteps();
            _mCurStepNum = 0;
        }

        /// <summary>
        /// When a room's first prize equals the previous room's last prize and is nonzero, moves
        /// one unit between them at random, which keeps the total unchanged. For example, a last
        /// prize of 3 followed by a first prize of 3 becomes 4 and 2, or 2 and 4. Two prizes of 1
        /// become 2 and 0, and RemoveZeros then drops the 0.
        /// </summary>
        private void FixAllWins()
        {
            for (int i=0;i<AllWins.Count;i++)
            {
                for (int j=0;j<AllWins[i].Count;j++)
                {
                    // Only the first entry of each room after the first is compared.
                    if (i != 0 && j == 0)
                    {
                        int previousNumber = AllWins[i-1][AllWins[i-1].Count - 1];
                        if (AllWins[i][j] == previousNumber && AllWins[i][j]!=0)
                        {
                            float rndValue = UnityEngine.Random.value;
                            if (rndValue >= 0.5f)
                            {
                                AllWins[i][j] = AllWins[i][j] - 1;
                                AllWins[i - 1][AllWins[i - 1].Count - 1] = AllWins[i - 1][AllWins[i - 1].Count - 1] + 1;
                            }
                            else
                            {
                                AllWins[i][j] = AllWins[i][j] + 1;
                                AllWins[i - 1][AllWins[i - 1].Count - 1] = AllWins[i - 1][AllWins[i - 1].Count - 1] - 1;
                            }
                            

                        }
                    }
                }
            }

            RemoveZeros();
        }

        /// <summary>
        /// Removes every entry below 1. Stepping j back one re-checks the element that shifted into
        /// the removed slot, so [0,0,5] becomes [5].
        /// </summary>
        private void RemoveZeros()
        {
            for (int i=0;i<AllWins.Count;i++)
            {
                for (int j=0;j<AllWins[i].Count;j++)
                {
                    if (AllWins[i][j] < 1)
                    {
                        AllWins[i].RemoveAt(j);
                        j--;
                    }
                }
            }
        }

        /// <summary>
        /// A room whose entries were all removed has a count of 0, so its first click ends that
        /// room.
        /// </summary>
        private int GetTotalSteps()
        {
            return AllWins[_currentRoom].Count;
        }

        private void CheckLogic(CakeManager sender)
        {
            CakeButtonsCommand cmd = _allCakeCommands[sender];
            if (sender.Clickable)
            {
                // The end branch is checked first. It fires only when every prize in the current
                // room has been revealed and the current room is the last one; in earlier rooms
                // the same state falls through to the room-change branch.
                if (_mCurStepNum >= _mGameStepsNum && _currentRoom >= AllWins.Count - 1)
                {
                    DisableAllCommands();
                    ShowPaparazi(sender);
                    Invoke("ShowEndMsg", BonusEndMsgTime);
                    HeadManager.ChangeCharacterHead(Characters.None);
                }
                else if (_mCurStepNum < _mGameStepsNum)
                {
                    // Prizes go out in click order; which cake is clicked does not affect the
                    // amount.
                    sender.WinValue = AllWins[_currentRoom][_mCurStepNum];

                    UpdateScorePanel(sender.WinValue);
                    // The integer overload excludes the upper bound, so one of the three win
                    // sounds is chosen.
                    var rnd = UnityEngine.Random.Range(0, 3);
                    switch (rnd)
                    {
                        case 0:
                            this.Publish(new SlotBonusPlaySoundPayload(FiftiesBonusSoundKeys.BonusWin1, false, true, false, 0));
                            break;
                        case 1:
                            this.Publish(new SlotBonusPlaySoundPayload(FiftiesBonusSoundKeys.BonusWin2, false, true, false, 0));
                            break;
                        case 2:
                            this.Publish(new SlotBonusPlaySoundPayload(FiftiesBonusSoundKeys.BonusWin3, false, true, false, 0));
                            break;
                    }
                    sender.ShowWin(GetRandomCharacterIndex());
                    _mCurStepNum++;
                }
                else
                {
                    // The current room is used up but more rooms remain.
                    DisableAllCommands();
                    ShowPaparazi(sender);
                    // The fade waits 2.5 s so the paparazzi reveal can play first.
                    Invoke("AnimateOut",2.5f);
                    // The room index advances at once, but the visible group changes only later in
                    // ChangeCakes; until then every command in the old group is already disabled.
                    _currentRoom = _currentRoom + 1;
                    _mGameStepsNum = GetTotalSteps();
                    _mCurStepNum = 0;
                }
                  // Runs after any branch, so a clicked cake never counts again.
                  sender.Clickable = false;
                cmd.IsEnabled = false;
            }
        }

        /// <summary>
        /// Only the current group's commands are disabled; None matches no case and changes
        /// nothing.
        /// </summary>
        private void DisableAllCommands()
        {
            switch (_currentCharacter)
            {
                case Characters.Elvis:
                    foreach (var cmd in _elvisCakeCommands)
                    {
                        cmd.IsEnabled = false;
                    }
                    break;
                case Characters.Marylin:
                    foreach (var cmd in _marylinCakeCommands)
                    {
                        cmd.IsEnabled = false;
                    }
                    break;
                case Characters.Dean:
                    foreach (var cmd in _deanCakeCommands)
                    {
                        cmd.IsEnabled = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// The sender is marked unclickable before ShowRemaining, so SetupRemaining skips it and
        /// only the untouched cakes show fake amounts.
        /// </summary>
        private void ShowPaparazi(CakeManager sender)
        {
            this.Publish(new SlotBonusPlaySoundPayload(FiftiesBonusSoundKeys.BonusLose, false, true, false, 0));
            sender.Clickable = false;
            ShowRemaining();
            sender.ShowLose();
        }

        private void AnimateOut()
        {
            // Fades the Fader to opaque black over 0.5 s, and ChangeCakes is scheduled for the
            // same moment so the swap happens behind black.
            UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(Fader, WrapMode.Once).AddColorAnimation(new Color(0,0,0,1), 0.5f, 0, 0).EndAnimationPipeline().PlayAnim();
            Invoke("ChangeCakes", 0.5f);
        }

        private void ChangeCakes()
        {

            switch (_currentCharacter)
            {
                case Characters.Elvis:
                    _currentCharacter = Characters.Marylin;
                    HeadManager.ChangeCharacterHead(_currentCharacter);
                    ElvisCakes.SetActive(false);
                    MarylinCakes.SetActive(true);
                    break;
                case Characters.Marylin:
                    _currentCharacter = Characters.Dean;
                    HeadManager.ChangeCharacterHead(_currentCharacter);
                    MarylinCakes.SetActive(false);
                    DeanCakes.SetActive(true);
                    break;
                // Dean has no later group, but the fade back in below still runs.
                case Characters.Dean:
                    break;
            }
            // Refills the character pool so the new group can again reveal each index once.
            ResetCharacterIndex();
            UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(Fader, WrapMode.Once).AddColorAnimation(new Color(0, 0, 0, 0), 0.5f, 0, 0).EndAnimationPipeline().PlayAnim();
        }

        private void ShowRemaining()
        {
            switch (_currentCharacter)
            {
                case Characters.Elvis:
                    foreach (var cm in _elvisCakeManagers)
                    {
                        SetupRemaining(cm);
                    }
                    break;
                case Characters.Marylin:
                    foreach (var cm in _marylinCakeManagers)
                    {
                        SetupRemaining(cm);
                    }
                    break;
                case Characters.Dean:
                    foreach (var cm in _deanCakeMangers)
                    {
                        SetupRemaining(cm);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only cakes that are still clickable get a fake amount, and each one is then marked
        /// unclickable. The value is compared only with the previous fake amount, not with all of
        /// them.
        /// </summary>
        private void SetupRemaining(CakeManager cake)
        {
            if (cake.Clickable)
            {
                cake.Clickable = false;
                int remainingValue = GetRandomRemaining();
                if (remainingValue == _previousRemaining)
                {
                    // The integer overload excludes the upper bound and adds 1 or 2, so a repeated
                    // 7 becomes 8 or 9.
                    remainingValue += UnityEngine.Random.RandomRange(1, 3);
                }
                cake.ShowFake(remainingValue);
                _previousRemaining = remainingValue;
            }
        }

        private void ResetCharacterIndex()
        {
            characterIndex = new List<int>{0,1,2,3,4 };
        }

        /// <summary>
        /// Removing the drawn entry prevents the same character from being revealed twice in one
        /// group.
        /// </summary>
        private int GetRandomCharacterIndex()
        {
            var randomIndex = UnityEngine.Random.Range(0, characterIndex.Count);
            int value = characterIndex[randomIndex];
            characterIndex.RemoveAt(randomIndex);

            return value;
        }


    }
}
