/*
 * Farm bonus level with seven chickens in an inspector-assigned array. Each chicken gets a click
 * command that calls CheckLogic with that chicken. A click on a clickable chicken pays the next
 * entry of WinningsList, updates the score panel and plays one of three random win sounds. Once
 * all winnings are used up, the next click makes that chicken lose, makes the others escape
 * showing random remaining values, and schedules the end message. A clicked chicken becomes
 * unclickable. Start also starts the looping background sound.
 */
using UnityEngine;

using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;

namespace cyreno.SlotsClub.Assets.BonusLevels.FarmBonusLevel.Scripts
{
    public class FarmBonusManager : BonusLevelManager
    {
        #region Constants

        private const int AmountOfChickens = 7;

        #endregion

        #region Members

        private int _mGameStepsNum;

        private int _mCurStepNum;

        #endregion

        #region Fields

        /// <summary>
        /// The array must hold at least AmountOfChickens entries, because InitGame and
        /// ShowRemaining index it from 0 to 6.
        /// </summary>
        public ChickenManager[] Chickens;

        #endregion

        #region BonusLevelManager

        public override void Initialize()
        {
            base.Initialize();
            InitGame();
        }

        protected override void Start()
        {
            base.Start();

            this.Publish(new SlotBonusPlaySoundPayload(FarmBonusSoundKeys.Background, true, true, true, 0u));
        }

        #endregion

        /// <summary>
        /// Initialize chicken objects and commands state.
        /// </summary>
        private void InitGame()
        {            
            // The step count equals the number of winnings. With 3 winnings, the first three
            // clicks win and the fourth click loses.
            _mGameStepsNum = WinningsList.Count;
            _mCurStepNum = 0;

            for (int i = 0; i < AmountOfChickens; i++)
            {
                // The command parameter is the chicken itself, so CheckLogic receives the clicked
                // chicken as sender.
                var command = Chickens[i].gameObject.CreateCommand<ChickenManager>(new System.Action<ChickenManager>(CheckLogic));
                command.CommandParameter = Chickens[i];
            }
        }
               
        /// <summary>
        /// If player win few chickens still alive and update their state.
        /// </summary>
        private void ShowRemaining()
        {
            for (int i = 0; i < AmountOfChickens; i++)
            {
                ChickenManager chicken = Chickens[i];

                // The losing chicken is skipped, because its ShowLose set EscapeAfterLose. Every
                // other chicken gets a value from GetRandomRemaining and is shown escaping.
                if (!chicken.EscapeAfterLose)
                {
                    chicken.WinValue = GetRandomRemaining();
                    chicken.State = ChickenManager.ChickenState.Escape;
                    chicken.StateUpdate();
                }

                // Every chicken, the loser included, becomes unclickable, so clicks after the loss
                // are ignored by CheckLogic.
                chicken.Clickable = false;               
            }
        }

        /// <summary>
        /// Check win/lose, update chicken state and update player win.
        /// </summary>
        private void CheckLogic(ChickenManager sender)
        {
            if (sender.Clickable)
            {
                // Win
                if (_mCurStepNum < _mGameStepsNum)
                {                    
                    // Winnings are paid in list order, whichever chicken is clicked.
                    sender.WinValue = WinningsList[_mCurStepNum];
                    UpdateScorePanel(sender.WinValue);
                    sender.State = ChickenManager.ChickenState.Win;
                    sender.StateUpdate();

                    // Random.Range with int arguments excludes the upper bound, so rand is 0, 1 or
                    // 2, one value for each win sound.
                    int rand = Random.Range(0, 3);

                    switch (rand)
                    {
                        case 0:
                            this.Publish(new SlotBonusPlaySoundPayload(FarmBonusSoundKeys.BonusWin1, false, true, false, 0u));
                            break;
                        case 1:
                            this.Publish(new SlotBonusPlaySoundPayload(FarmBonusSoundKeys.BonusWin2, false, true, false, 0u));
                            break;
                        case 2:
                            this.Publish(new SlotBonusPlaySoundPayload(FarmBonusSoundKeys.BonusWin3, false, true, false, 0u));
                            break;
                    }
                    _mCurStepNum++;
                }
                // Lose
                else
                {
                    sender.State = ChickenManager.ChickenState.Lose;
                    sender.StateUpdate();

                    this.Publish(new SlotBonusPlaySoundPayload(FarmBonusSoundKeys.BonusLose, false, true, false, 0u));
                    ShowRemaining();

                    // ShowEndMsg is resolved by name and runs after the inherited BonusEndMsgTime
                    // delay.
                    Invoke("ShowEndMsg", BonusEndMsgTime);
                }
                sender.Clickable = false;
            }
        }
    }
}
