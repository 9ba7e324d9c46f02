/*
 * Runs the St. Patrick's bonus round. At initialization it plans how many clicks win, which of
 * those clicks become big row wins, and the values each win pays, all in units of the last bet.
 * Every click on a clover item arrives at CheckLogic, which pays the next value, turns the whole
 * row into a pot-of-gold reveal, or, once the planned steps are used up, ends the round by
 * revealing missed values in every row. PatrickRowManager and PatrickItemManager carry out the
 * visuals, while this class picks states and values and times how long the rows stay disabled.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.St.PatricksBonusLevel.Scripts
{
    public class PatrickBonusManager : BonusLevelManager
    {
        #region StringConstants

        private const string WinAnimationState = "Win";
        private const string LoseAnimationState = "Lose";

        #endregion

        #region PublicVariables

        public Animator Leprecaun;
        public List<PatrickRowManager> Rows;

        #endregion

        #region PrivateVariables

        /// <summary>
        /// The big-win and missed-value counts below are derived from this value, so it has to
        /// match the number of items in each row.
        /// </summary>
        private int _itemsPerRow = 4;
        private float _loseDelay = 3.0f;
        private float _cloverResetTime = 1.9f;
        private float _delayBetweenItems = 0.5f;

        private int _mGameStepsNum;
        private int _mCurStepNum;

        /// <summary>
        /// Single win values: normal clicks pop them from the end, and big wins take them from the
        /// front.
        /// </summary>
        private List<int> _wins;
        private List<int> _bigWins;
        /// <summary>
        /// Step indices, compared with _mCurStepNum, at which a click becomes a big row win.
        /// </summary>
        private List<int> _bigClicks;

        #endregion

        #region BaseMethods

        public override void Initialize()
        {
            base.Initialize();
            InitGame();
        }

        // Use this for initialization
        protected override void Start()
        {
            base.Start();
            this.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.Background, true, true, true));
            this.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.Intro, false, true, false));
        }

        #endregion

        #region Init

        private void InitGame()
        {
            var configurationManager = IocManager.Resolve<IConfigurationManager>();
            var gameManager = Resolve<IGameManager>();

            SlotMachine slotMachine = configurationManager.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(gameManager.CurrentMachineId);

            // Uses the bonus round stored under key 1 for the current machine.
            SlotBonusRound bonusRoundData = slotMachine.SlotBonusRoundsById[1];

            double clickFactor = bonusRoundData.ClicksFactor;

            int bet = gameManager.LastBet;

            // The total bonus win expressed in bets, for example 5000 won on a bet of 100 gives
            // 50; both win lists are built from this figure.
            long bonusWin = gameManager.TotalBonusLevelWin / bet;

            _mGameStepsNum = Randomizer.GetClicksCount(clickFactor);



            Randomizer.SetupDebug(Debug.LogWarning);

            _bigWins = Randomizer.GetBigWinnings(bonusWin, _mGameStepsNum, 2, 0.5f, 0.6f);

            DebugList(_bigWins, "_bigWins");

            _bigClicks = Randomizer.GetBigWinClicks(_mGameStepsNum, _bigWins);

            DebugList(_bigClicks, "_bigClicks");

            // Each normal click uses one value, and each big click uses _itemsPerRow - 1 values.
            // With 6 steps and 2 big clicks this gives 6 + 2*3 - 2 = 10 values.
            int winsCount = _mGameStepsNum;

            for (int i = 0; i < _bigClicks.Count; i++)
            {
                winsCount += (_itemsPerRow - 1);
            }
            winsCount -= _bigClicks.Count;


            _wins = Randomizer.GetWinnings(bonusWin, winsCount, false, 0.2f);

            _mCurStepNum = 0;

            DebugList(_wins, "_wins");
        }

        #endregion

        #region BonusMethods

        /// <summary>
        /// Called for each clicked item. Steps below _mGameStepsNum win, so with 6 steps clicks 0
        /// to 5 pay and the seventh loses. The score panel gets the item's WinValue, which for a
        /// big win is the row sum.
        /// </summary>
        public void CheckLogic(PatrickItemManager sender)
        {
            if (_mCurStepNum < _mGameStepsNum)
            {
                if (_bigClicks.IndexOf(_mCurStepNum) != -1)
                {
                    // Takes 3 values from the front of _wins. The row gives their sum to the
                    // clicked item and the single values to its other items.
                    var bigWins = DistributeBigWin(_itemsPerRow - 1);
                    DebugList(bigWins, "bigWins");
                    sender.ParentRow.DistributeBigWin(bigWins, sender);
                    // Normally raises the clicked item's reset delay from 1.5 to 2.5 seconds.
                    sender.CurrentItemResetDelay += (_delayBetweenItems *2);
                    sender.ChangeStateOnClick();
                    // Reveals the rest of the row after 0.2 s, half a second apart; the
                    // pot-of-gold item gets no wait.
                    sender.ParentRow.UpdateAllItems(0.2f, _delayBetweenItems);
                    Leprecaun.SetTrigger(WinAnimationState);
                    this.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.BonusWinBig, false, true, false));
                    // Keeps every row unclickable for (1.9 - 0.5) * 4 = 5.6 s. That covers the row
                    // reset, which takes 3.1 s plus 0.5 s per changed item.
                    DisableAllRows((_cloverResetTime - _delayBetweenItems) * _itemsPerRow);
                    sender.ParentRow.ResetRow(true);
                }
                else
                {
                    // Normal wins consume _wins from the back, while big wins consume it from the
                    // front.
                    sender.WinValue = _wins[_wins.Count - 1];
                    sender.PatrickItemState = PatrickItemManager.ItemState.Win;
                    _wins.RemoveAt(_wins.Count - 1);
                    sender.ChangeStateOnClick();
                    Leprecaun.SetTrigger(WinAnimationState);
                    
                    var v = Random.Range(0, 3);


                    switch (v)
                    {
                        case 0:
                            this.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.BonusWin1, false, true, false));
                            break;
                        case 1:
                            this.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.BonusWin2, false, true, false));
                            break;
                        case 2:
                            this.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.BonusWin3, false, true, false));
                            break;
                        default:
                            break;
                    }
                    // Disables every row for 1.9 s, after which EnableRowWithTime re-enables every
                    // item, including the clicked one.
                    DisableAllRows(_cloverResetTime);
                    sender.ParentRow.ResetRow(false);
                }
                // Only winning clicks advance the step, so the click after the last planned win
                // takes the lose branch.
                _mCurStepNum++;
                UpdateScorePanel(sender.WinValue);
            }
            else
            {
                sender.ParentRow.EnableRow(false);
                sender.PatrickItemState = PatrickItemManager.ItemState.Lose;
                sender.ChangeStateOnClick();
                ShowAllMissed(sender);
                Leprecaun.SetTrigger(LoseAnimationState);
                this.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.Poof, false, true, false));
                this.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.BonusLose, false, true, false));
                // The end message waits out the 3 s missed-value reveal on top of BonusEndMsgTime.
                Invoke("ShowEndMsg", BonusEndMsgTime + _loseDelay);
            }
            // Runs on both paths; the particles chosen depend on the state just set (PotOfGold,
            // Win or Lose).
            sender.EnableItem(false);
            sender.ShowParticles();
        }

        private void DisableAllRows(float time)
        {
            foreach (var r in Rows)
            {
                r.EnableRowForATime(false, time);
            }
        }

        /// <summary>
        /// The clicked row keeps its Lose item and gets one fake pot of gold, which leaves 2 items
        /// for missed values. Every other row has 3 items left after its fake pot, hence 4 - 2 and
        /// 4 - 1.
        /// </summary>
        void ShowAllMissed(PatrickItemManager item)
        {
            var missedValues = new List<int>();

            foreach (var r in Rows)
            {
                r.EnableRow(false);
                if (r == item.ParentRow)
                {
                    missedValues = GetMissedWins(_itemsPerRow - 2);
                }
                else
                {
                    missedValues = GetMissedWins(_itemsPerRow - 1);
                }
                DebugList<int>(missedValues, "missedWins");
                
                r.DistributeMissedValues(missedValues);
                r.UpdateAllItems(_loseDelay, 0); 
            }
        }

        /// <summary>
        /// Copies the first itemsToDistribute values, then removes them. For example, [5,8,2,9]
        /// with 3 returns [5,8,2] and leaves [9].
        /// </summary>
        private List<int> DistributeBigWin(int itemsToDistribute)
        {
            var tmpWins = new List<int>();

            for (var i = 0; i < itemsToDistribute; i++)
            {
                tmpWins.Add(_wins[i]);
            }

            for (var i = 0; i < itemsToDistribute; i++)
            {
                _wins.RemoveAt(0);
            }
            return tmpWins;
        }

        /// <summary>
        /// Each value comes from GetRandomRemaining and is not removed from _wins here.
        /// </summary>
        List<int> GetMissedWins(int numOfItems)
        {
            var tmpValues = new List<int>();
            for (var i = 0; i < numOfItems; i++)
            {
                tmpValues.Add(GetRandomRemaining());
            }

            return tmpValues;
        }

        #endregion
    }

    /// <summary>
    /// Sound keys this level publishes in SlotBonusPlaySoundPayload. BonusWinBig plays on a row
    /// win, and Appear1 to Appear3 play on item resets.
    /// </summary>
    public class PatrickBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLose = "bonus_lose";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
        public const string BonusWinBig = "bonus_win_row";
        public const string Poof = "bonus_poof";
        public const string Blink = "blink";
        public const string Intro = "intro";
        public const string Appear1 = "bonus_appear1";
        public const string Appear2 = "bonus_appear2";
        public const string Appear3 = "bonus_appear3";
    }
}
