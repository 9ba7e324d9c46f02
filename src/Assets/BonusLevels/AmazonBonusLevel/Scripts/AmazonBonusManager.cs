/*
 * Runs a door-picking bonus round. Initialize may carve a big prize out of the total bonus win and
 * build the step list, and each room then shows three randomly chosen doors. A click on a door
 * reads the next entry of WinningsCheckpointsList, sets _currentState and _winValue, and disables
 * all doors. Timed Invoke calls then fade to black in AnimateOut and rebuild the room in ResetRoom
 * according to that state. An entry other than -1 gives a Win room, -1 gives a plain new room, the
 * final entry of a big-win round gives a Jackpot room that ends the level, and a click after the
 * list runs out gives the Lose room. Initialize must run before any click, because the door
 * commands, the door list and the step count are all set up there.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.AmazonBonusLevel.Scripts
{
    using global::BRIRENEX.Common.Core;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using cyreno.SlotsClub.Common.U3D;
    using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
    using cyreno.SlotsClub.Common.U3D.Helpers;
    using cyreno.SlotsClub.Common.U3D.Configuration;
    using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands;
    using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
    using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;

    public class AmazonBonusManager : BonusLevelManager
    {
        public GameObject Fader;
        public GameObject Plant;
        public GameObject Altar;
        public GameObject Walls;
        public GameObject Coin;
        public GameObject Diamond;
        public GameObject Treasures;
        public GameObject Jackpot;
        public GameObject Skulls;
        public GameObject Bat;
        /// <summary>
        /// Pool of door objects; SetupDoors picks three distinct ones per room, so it needs at
        /// least three entries or its selection loop never ends.
        /// </summary>
        public GameObject[] Doors;
        public BonusTextEffects TextControl;
        /// <summary>
        /// Door slots: the first door picked goes to the right slot, the second to the middle and
        /// the third to the left.
        /// </summary>
        public Transform LeftPlaceHolder;
        public Transform MiddlePlaceHolder;
        public Transform RightPlaceHolder;
        /// <summary>
        /// Press indicators handed to whichever door takes the matching slot in SetupDoors.
        /// </summary>
        public GameObject LeftIndicator;
        public GameObject MiddleIndicator;
        public GameObject RightIndicator;
        /// <summary>
        /// One command per door in Doors, keyed by the door object; built once in
        /// InitButtonCommands and reused across rooms.
        /// </summary>
        private Dictionary<GameObject, AmazonDoorButtonCommand> _doorCommands;
        /// <summary>
        /// Doors shown in the current room, in pick order; HideDoors empties it.
        /// </summary>
        private List<GameObject> _doorsInRoom;
        /// <summary>
        /// Number of entries in WinningsCheckpointsList; a click at or beyond this index loses.
        /// </summary>
        private int _mGameStepsNum = 0;
        /// <summary>
        /// Index of the next entry to read; advances on every click that still has an entry left.
        /// </summary>
        private int _mCurStepNum = 0;
        /// <summary>
        /// Value shown for the room being built; 0 after a -1 entry and in the lose room.
        /// </summary>
        private int _winValue;
        private bool _hasBigWin = false;
        /// <summary>
        /// Set by CheckLogic and read by ResetRoom to decide what the next room shows.
        /// </summary>
        private RoomState _currentState;
        public enum RoomState
        {
            /// <summary>
            /// Initial state and the state after a -1 entry: a fresh room with doors and no prize
            /// display.
            /// </summary>
            None,
            Lose,
            Win,
            Jackpot
        }
        public override void Initialize()
        {
            base.Initialize();
            // Order matters: the step list must exist before InitGame reads its count, and
            // InitButtonCommands must create _doorsInRoom and _doorCommands before ResetRoom hides
            // and rebuilds doors.
            this.InitRandomWithBigWin();
            this.InitButtonCommands();
            this.InitGame();
        }
        protected override void Start()
        {
            base.Start();
            this.Publish<SlotBonusPlaySoundPayload>(new SlotBonusPlaySoundPayload("background", true, true, true, 0));
        }
        private void InitRandomWithBigWin()
        {
            // Reads bonus round 1 of the current machine's configuration for the checkpoint and
            // factor settings.
            var cfg = IocManager.Resolve<IConfigurationManager>();
            var gm = this.Resolve<IGameManager>();
            var lobbyData = this.Resolve<ILobbyData>();
            MachineObj machine = lobbyData.GetMachineById(gm.CurrentMachineId);
            SlotMachine sm = cfg.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(gm.CurrentMachineId);
            SlotBonusRound sb = sm.SlotBonusRoundsById[1];

            int maxCheckpoints = sb.MaxCheckPoints;
            int minLeftOverItems = sb.MinLeftOverItems;
            int maxCheckpointsSpacing = sb.MaxCheckPointsSpacing;
            double clicksFactor = sb.ClicksFactor;
            double winsFactor = sb.WinsFactor;

            int lastBet = gm.LastBet;
            int lastLines = gm.LastLines;
            // total is the bonus win in units of the last bet, and luck is that figure per line;
            // both use integer division. Example: a bonus win of 5000 at bet 10 and 20 lines gives
            // total 500 and luck 25.
            long total = gm.TotalBonusLevelWin / lastBet;
            long luck = total / lastLines;
            int clicksCount = Randomizer.GetClicksCount(clicksFactor);
            int bigPrize = 0;

            // A big prize is only possible when luck exceeds half the machine's BonusMax, and then
            // with about a 30% chance. Example: with BonusMax 40 the bar is 20, luck 25 passes,
            // and a draw of 0.5 for mul makes bigPrize 250.
            if (luck > machine.BonusMax * 0.5f)
            {
                var chance = UnityEngine.Random.value;
                if (chance <= 0.3f)
                {
                    var mul = UnityEngine.Random.Range(0.4f, 0.8f);
                    bigPrize = (int)(total * mul);
                    _hasBigWin = true;
                    LogHelper.Log(LogOperationType.Trace, string.Concat("Won big prize: ", bigPrize), BRIRENEX.Common.Logger.Base.LogTarget.Console);
                }
            }
            // Without a big prize this method leaves WinningsList and WinningsCheckpointsList as
            // they were before it ran.
            if (_hasBigWin)
            {
                // The big prize is removed from the amount spread over the clicks and added back
                // onto the last step only. With the example above, 250 is split across clicksCount
                // steps and the last step gets another 250.
                total -= bigPrize;
                WinningsList = Randomizer.GetWinnings(total, clicksCount, false, winsFactor);
                var lastItem = WinningsList.Last();
                WinningsList[WinningsList.Count - 1] = lastItem + bigPrize;
                // The checkpoint count is clicksCount / maxCheckpoints, rounded down by integer
                // division.
                WinningsCheckpointsList = Randomizer.AddCheckpoints(clicksCount / maxCheckpoints, WinningsList, maxCheckpoints, minLeftOverItems, maxCheckpointsSpacing);
                string info = string.Concat("Bonus Total Win: ", total, " Luck: ", luck, " Clicks: ", WinningsList.Count, " Checkpoints: ", clicksCount / maxCheckpoints);
                LogHelper.Log(LogOperationType.Trace, info, BRIRENEX.Common.Logger.Base.LogTarget.Console);
                this.DebugList(WinningsCheckpointsList, "Steps with checkpoints");

                this.WinningsLastPass();

                // Checkpoints are rebuilt from WinningsList as it stands after WinningsLastPass,
                // replacing the list built before that call.
                WinningsCheckpointsList = Randomizer.AddCheckpoints(clicksCount / maxCheckpoints, WinningsList, maxCheckpoints, minLeftOverItems, maxCheckpointsSpacing);
                this.DebugList(WinningsList, "Steps after last pass");
                this.DebugList(WinningsCheckpointsList, "Steps with checkpoints after last pass");
            }
        }
        private void InitGame()
        {
            // The step count includes -1 entries, since those also use up a click.
            this._mGameStepsNum = WinningsCheckpointsList.Count;
            this._mCurStepNum = 0;
            this._currentState = RoomState.None;
            this.ResetRoom();
        }
        private void InitButtonCommands()
        {
            this._doorsInRoom = new List<GameObject>();
            this._doorCommands = new Dictionary<GameObject, AmazonDoorButtonCommand>();
            // Each door's command calls CheckLogic with the door object as its argument.
            foreach (GameObject door in Doors)
            {
                this._doorCommands.Add(door, (AmazonDoorButtonCommand)door.CreateAmazonDoorButtonCommand<GameObject>(this.CheckLogic));
            }
        }
        private void ResetRoom()
        {
            // Coin, Diamond, Treasures, Jackpot, Skulls and Bat start hidden in every room; the
            // state below turns on what it needs.
            this.HideObjects();

            // Fades the fader to transparent over 0.5, undoing the fade to black from AnimateOut.
            UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(Fader, WrapMode.Once)
                 .AddColorAnimation(new Color(0, 0, 0, 0), 0.5f)
                 .EndAnimationPipeline().PlayAnim();

            // Re-enables all doors that CheckLogic disabled on the last click.
            foreach (var command in this._doorCommands.Values)
            {
                command.IsEnabled = true;
            }
            switch (this._currentState)
            {
                case RoomState.None:
                    this.SetupScenery();
                    this.SetupDoors();
                    break;
                case RoomState.Win:
                {
                    // Win room: new scenery and doors, the won amount as text, and a coin or a
                    // diamond with equal odds.
                    this.SetupScenery();
                    this.SetupDoors();
                    TextControl.UpdateWinText(this._winValue.ToString(CultureInfo.InvariantCulture));
                    TextControl.ShowWinText();
                    var rand = UnityEngine.Random.Range(0, 2);
                    switch (rand)
                    {
                        case 0:
                            Coin.SetActive(true);
                            break;
                        case 1:
                            Diamond.SetActive(true);
                            break;
                    }
                    this.PlayRandomWinSound();
                    break;
                }
                case RoomState.Jackpot:
                    // The Jackpot room shows no doors, so no further click is possible, and the
                    // end message follows after BonusEndMsgTime.
                    this.HideDoors();
                    TextControl.UpdateWinText(this._winValue.ToString(CultureInfo.InvariantCulture));
                    TextControl.ShowWinText();
                    var rnd = UnityEngine.Random.Range(0, 2);
                    switch (rnd)
                    {
                        case 0:
                            Treasures.SetActive(true);
                            break;
                        case 1:
                            Jackpot.SetActive(true);
                            break;
                    }
                    this.PlayRandomWinSound();
                    // Invoke looks methods up by name, so renaming ShowEndMsg, ShowLose,
                    // AnimateOut or ResetRoom silently breaks these delayed calls.
                    this.Invoke("ShowEndMsg", BonusEndMsgTime);
                    break;
                case RoomState.Lose:
                    // The Lose room shows walls and skulls; ShowLose adds the bat and the end
                    // message two seconds later.
                    this.HideDoors();
                    this.Walls.SetActive(true);
                    this.Skulls.SetActive(true);
                    this.Invoke("ShowLose", 2);
                    break;

            }
            var amount = this._winValue;
            // Runs for every state, passing 0 for None and Lose rooms.
            this.UpdateScorePanel(amount);
        }
        private void PlayRandomWinSound()
        {
            // Range with int bounds excludes the upper bound, so one of the three win sounds is
            // picked with equal odds.
            var rand = UnityEngine.Random.Range(0, 3);
            switch (rand)
            {
                case 0:
                    this.Publish(new SlotBonusPlaySoundPayload("bonus_win1", false, true));
                    break;
                case 1:
                    this.Publish(new SlotBonusPlaySoundPayload("bonus_win2", false, true));
                    break;
                case 2:
                    this.Publish(new SlotBonusPlaySoundPayload("bonus_win3", false, true));
                    break;
            }
        }
        private void SetupScenery()
        {
            // Four equally likely layouts: neither, plant only, altar only, or both.
            int random = UnityEngine.Random.Range(0, 4);
            switch (random)
            {
                case 0:
                    this.Plant.SetActive(false);
                    this.Altar.SetActive(false);
                    break;
                case 1:
                    this.Plant.SetActive(true);
                    this.Altar.SetActive(false);
                    break;
                case 2:
                    this.Plant.SetActive(false);
                    this.Altar.SetActive(true);
                    break;
                case 3:
                    this.Plant.SetActive(true);
                    this.Altar.SetActive(true);
                    break;
            }
        }
        private void SetupDoors()
        {
            // Clearing the previous room's doors first means the Contains check below only rejects
            // doors already picked for this room.
            this.HideDoors();
            AmazonDoorButtonCommand dc = null;
            for (int i = 0; i < 3; i++)
            {
                bool found = false;
                while (!found)
                {
                    // Retries random indexes until it hits a door not yet picked.
                    int selectedIndex = UnityEngine.Random.Range(0, this.Doors.Length);
                    if (!this._doorsInRoom.Contains(this.Doors[selectedIndex]))
                    {
                        this._doorsInRoom.Add(this.Doors[selectedIndex]);
                        this.Doors[selectedIndex].SetActive(true);
                        found = true;
                    }
                }
            }
            for (int i = 0; i < 3; i++)
            {
                dc = this._doorCommands[this._doorsInRoom[i]];
                // CommandParameter is the door itself, which CheckLogic uses to look up its
                // command.
                this._doorCommands[this._doorsInRoom[i]].CommandParameter = this._doorsInRoom[i];
                dc.Animation.Play("Idle");
                switch (i)
                {
                    case 0:
                        dc.PressIndicator = this.RightIndicator;
                        // GetSprite reads PressIndicator, so it has to run after the indicator is
                        // assigned.
                        dc.GetSprite();
                        this._doorsInRoom[i].transform.position = this.RightPlaceHolder.position;
                        break;
                    case 1:
                        dc.PressIndicator = this.MiddleIndicator;
                        dc.GetSprite();
                        this._doorsInRoom[i].transform.position = this.MiddlePlaceHolder.position;
                        break;
                    case 2:
                        dc.PressIndicator = this.LeftIndicator;
                        dc.GetSprite();
                        this._doorsInRoom[i].transform.position = this.LeftPlaceHolder.position;
                        break;
                }
                dc.PressIndicator.SetActive(false);
            }
        }
        private void HideDoors()
        {
            // Also used by the Jackpot and Lose rooms to leave the room without doors.
            foreach (var door in this._doorsInRoom)
            {
                door.SetActive(false);
            }
            this._doorsInRoom.Clear();
        }
        private void HideObjects()
        {
            this.Coin.SetActive(false);
            this.Diamond.SetActive(false);
            this.Treasures.SetActive(false);
            this.Jackpot.SetActive(false);
            this.Skulls.SetActive(false);
            this.Bat.SetActive(false);
        }
        private void CheckLogic(GameObject sender)
        {
            // Clicks on inactive doors are ignored.
            if (sender.activeInHierarchy)
            {
                this.Publish(new SlotBonusPlaySoundPayload("bonus_door", false, true));
                var dc = this._doorCommands[sender];
                if (this._mCurStepNum < this._mGameStepsNum)
                {
                    // A -1 entry shows no win; any other value wins, and with a big prize the last
                    // entry is shown as the jackpot.
                    this._winValue = this.WinningsCheckpointsList[this._mCurStepNum];
                    if (this._winValue != -1)
                    {
                        if (_hasBigWin == true && this._mCurStepNum == WinningsCheckpointsList.Count - 1)
                        {
                            this._currentState = RoomState.Jackpot;
                        }
                        else
                        {
                            this._currentState = RoomState.Win;
                        }
                    }
                    else
                    {
                        this._currentState = RoomState.None;
                        this._winValue = 0;
                    }
                    this._mCurStepNum++;
                }
                else
                {
                    // Once every entry is used, the next click loses.
                    this._winValue = 0;
                    this._currentState = RoomState.Lose;
                }
                dc.Animation.SetTrigger("Open");
                // All doors stay disabled until ResetRoom, so a second click during the 1.5 s door
                // animation does nothing.
                foreach (var command in this._doorCommands.Values)
                {
                    command.IsEnabled = false;
                }
                this.Invoke("AnimateOut", 1.5f);
            }
        }
        private void AnimateOut()
        {
            // Fades to black over 0.5 and rebuilds the room 0.5 s later, while the screen is dark.
            UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(this.Fader, WrapMode.Once)
                         .AddColorAnimation(new Color(0, 0, 0, 1), 0.5f)
                         .EndAnimationPipeline().PlayAnim();
            this.Publish(new SlotBonusPlaySoundPayload("bonus_woosh", false, true));
            this.Invoke("ResetRoom", 0.5f);
        }
        private void ShowLose()
        {
            // Runs two seconds into the lose room.
            this.Bat.SetActive(true);
            this.Publish(new SlotBonusPlaySoundPayload("bonus_lose", false, true));
			this.Invoke("ShowEndMsg", BonusEndMsgTime);
        }
    }

    /// <summary>
    /// Holds the same keys the manager passes as string literals; editing a constant here does not
    /// change those calls.
    /// </summary>
    public class AmazonBonusSounsKeys
    {
        public const string Background = "background";
        public const string Door = "bonus_door";
        public const string BonusLose = "bonus_lose";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
        public const string Woosh = "bonus_woosh";
    }
}
