/*
 * Runs the Grimm frog-picking bonus. Each frog's click is routed to CheckLogic, which hands out
 * the entries of WinningsList in order and ends the round on the first click after they run out.
 * On that losing click the chosen frog turns to Lose, all other frogs escape and lock, and the end
 * message is scheduled.
 */
using System.Collections.Generic;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Core;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;

namespace cyreno.SlotsClub.Assets.BonusLevels.GrimmBonusLevel.Scripts
{
    public class GrimmBonusManager : BonusLevelManager
    {
        private const float CountAnimationTime = 1f;
        private const int AmountOfFrogs = 7;

        public FrogManager[] Frogs;

        public GameObject Lose;

        public List<Sprite> FrogsHeads;

        private int _mGameStepsNum;
        private int _mCurStepNum;

        public override void Initialize()
        {
            base.Initialize();

            InitGame();
        }

        protected override void Start()
        {
            base.Start();

            this.Publish(new SlotBonusPlaySoundPayload(GrimmBonusSoundKeys.Background, true, true, true, 0u));
        }

        private void InitGame()
        {
            _mGameStepsNum = WinningsList.Count;

            foreach (var frog in Frogs)
            {
                // Each frog gets a click command whose parameter is the frog itself, so CheckLogic
                // receives the clicked FrogManager.
                var command = frog.gameObject.CreateCommand<FrogManager>(CheckLogic);
                command.CommandParameter = frog;
            }
        }

        private void CheckLogic(FrogManager sender)
        {
            if (sender.Clickable)
            {
                // With three winnings, clicks one to three win WinningsList[0] to [2] and the
                // fourth click loses. WinValue is set before State because the state setter writes
                // it into the text.
                if (_mCurStepNum < _mGameStepsNum)
                {
                    sender.WinValue = WinningsList[_mCurStepNum];
                    UpdateScorePanel(sender.WinValue);
                    sender.State = FrogManager.FrogState.Win;
                    _mCurStepNum++;
                }
                else
                {
                    sender.State = FrogManager.FrogState.Lose;

                    Lose.transform.position = sender.transform.position;
                    Lose.SetActive(true);

                    foreach (var frog in Frogs)
                    {
                        if (frog != sender)
                        {
                            frog.Clickable = false;
                            frog.State = FrogManager.FrogState.Escape;
                        }
                    }
                    this.Publish(new SlotBonusPlaySoundPayload(GrimmBonusSoundKeys.BonusLose, false, true, false, 0u));

                    // Calls ShowEndMsg by name after BonusEndMsgTime seconds.
                    Invoke("ShowEndMsg", BonusEndMsgTime);
                }
                
                // Locks the frog in both branches; a winning frog unlocks itself when its return
                // animation ends.
                sender.Clickable = false;
            }
        }
    }
}
