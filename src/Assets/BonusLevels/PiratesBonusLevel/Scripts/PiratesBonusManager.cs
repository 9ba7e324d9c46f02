/*
 * Runs the pirates pick-a-chest bonus round. Each chest gets a click command whose handler is
 * CheckLogic, and a step counter walks through the inherited WinningsList. While steps remain, a
 * clicked chest reveals the next winning, updates the score panel and plays one of three win
 * sounds. The first click after the list is used up turns that chest into a loss, reveals random
 * values on the untouched chests and schedules the end message. Start publishes the background
 * sound.
 */
using UnityEngine;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;


namespace cyreno.SlotsClub.Assets.BonusLevels.PiratesBonusLevel.Scripts
{
    public class PiratesBonusManager : BonusLevelManager
    {
        private const float CountAnimationTime = 1f;
        private const int AmountOfChests = 6;

        public ChestManager[] Chests;

        /// <summary>
        /// Total winning picks, taken from WinningsList.Count when the game is initialized.
        /// </summary>
        private int _mGameStepsNum;
        /// <summary>
        /// Index of the next WinningsList entry to hand out; it only grows.
        /// </summary>
        private int _mCurStepNum;


        public override void Initialize()
        {
            base.Initialize();
            
            InitGame();

        }

        protected override void Start()
        {
            base.Start();
            this.Publish(new SlotBonusPlaySoundPayload(PiratesBonusSoundKeys.Background,true,true,true));
        }

        private void InitGame()
        {
            _mCurStepNum = 0;
            _mGameStepsNum = WinningsList.Count;

            foreach (ChestManager chest in Chests)
            {
                var command = chest.gameObject.CreateCommand<ChestManager>(CheckLogic);
                // The chest itself is the command parameter, which lets CheckLogic work on the
                // chest that was clicked.
                command.CommandParameter = chest;
            }
        }

        void CheckLogic(ChestManager sender)
        {
            // Blocks repeat clicks: each handled chest is made unclickable, and after a loss every
            // chest is.
            if (!sender.Clickable)
            {
                return;
            }

            // Example with WinningsList [40, 90] and six chests: the first two clicks show 40 then
            // 90. The third click is the loss, and the three untouched chests show random values.
            if (_mCurStepNum < _mGameStepsNum)
            {
                sender.WinValue = WinningsList[_mCurStepNum];
                UpdateScorePanel(sender.WinValue);
                sender.State = ChestManager.ChestState.Win;
                sender.StateUpdate();
                const int amountOfWinSounds = 3;
                // The int overload of Random.Range excludes its upper bound, so this picks 0, 1 or
                // 2, one per case below.
                var randomSoundKeyNumber = Random.Range(0, amountOfWinSounds);
                
                switch (randomSoundKeyNumber)
                {
                    case 0:
                        this.Publish(new SlotBonusPlaySoundPayload(PiratesBonusSoundKeys.BonusWin1,false,true,false));
                        break;

                    case 1:
                        this.Publish(new SlotBonusPlaySoundPayload(PiratesBonusSoundKeys.BonusWin2,false,true,false));
                        break;

                    case 2:
                        this.Publish(new SlotBonusPlaySoundPayload(PiratesBonusSoundKeys.BonusWin3,false,true,false));
                        break;
                }
                
                _mCurStepNum++;

            }
            else
            {
                sender.State = ChestManager.ChestState.Lose;
                sender.StateUpdate();
                ShowRemaining();
                Invoke("ShowEndMsg", BonusEndMsgTime);
            }
            sender.Clickable = false;


        }


        void ShowRemaining()
        {
            foreach (ChestManager chest in Chests)
            {


                chest.Clickable = false;
                // Only chests still in Normal are revealed; the won chests and the losing one keep
                // their state.
                if (chest.State == ChestManager.ChestState.Normal)
                {
                    chest.WinValue = GetRandomRemaining();
                    chest.State = ChestManager.ChestState.Remaining;
                    chest.StateUpdate();
                }

            }
            
        }


       
    }
}
