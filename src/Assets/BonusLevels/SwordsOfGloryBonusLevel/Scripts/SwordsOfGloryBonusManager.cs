/*
 * Runs a soldier-picking bonus. Each soldier gets a press command that routes to CheckLogic, and
 * all soldiers start hidden and then appear one by one. Each click reveals the next entry of
 * WinningsList. The first click after that list runs out is the loss: every other soldier shows a
 * fake amount and its missed state, the clicked soldier shows the lose state, and the end message
 * follows after BonusEndMsgTime plus 3 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using UnityEngine;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Helpers;

namespace cyreno.SlotsClub.Assets.BonusLevels.SwordsOfGloryBonusLevel.Scripts
{
    public class SwordsOfGloryBonusManager : BonusLevelManager
    {
        public SoldierManager[] Soldiers;

        /// <summary>
        /// Number of prizes; _mCurStepNum is the index of the next prize to reveal.
        /// </summary>
        int _mGameStepsNum;
        int _mCurStepNum;

        public override void Initialize()
        {
            base.Initialize();
            InitGame();
        }

        protected override void Start()
        {
            base.Start();
            this.Publish(new SlotBonusPlaySoundPayload(SwordsOfGloryBonusSoundKeys.Background, true, true, true, 0));
        }

        private void InitGame()
        {
            // An empty WinningsList makes the first click the losing one.
            _mGameStepsNum = WinningsList.Count;
            foreach (SoldierManager soldier in Soldiers)
            {
                var cmd = soldier.gameObject.CreateCommand<SoldierManager>(CheckLogic);
                cmd.CommandParameter = soldier;
                // Commands are attached first and each soldier stays hidden until ShowSoldiers
                // turns it on.
                soldier.gameObject.SetActive(false);
            }
           StartCoroutine(ShowSoldiers());
        }

        private IEnumerator ShowSoldiers()
        {
            // After 0.1 s each soldier waits its own 0.1–0.3 s, so five soldiers finish appearing
            // about 0.6–1.6 s after the coroutine starts.
            yield return new WaitForSeconds(0.1f);
            this.Publish(new SlotBonusPlaySoundPayload(SwordsOfGloryBonusSoundKeys.Appear, false, true, false, 0));
            foreach (SoldierManager soldier in Soldiers)
            {
                var rndTime = UnityEngine.Random.Range(0.1f, 0.3f);
                yield return new WaitForSeconds(rndTime);
                soldier.gameObject.SetActive(true);
            }
        }

        private void CheckLogic(SoldierManager sender)
        {
            if (sender.Clickable)
            {
                if (_mCurStepNum < _mGameStepsNum)
                {
                    int wins = WinningsList[_mCurStepNum];
                    UpdateScorePanel(wins);
                    sender.TextEffect.UpdateWinText(wins.ToString());
                    sender.ShowWin();
                    _mCurStepNum++;
                }
                else
                {
                    this.Publish(new SlotBonusPlaySoundPayload(SwordsOfGloryBonusSoundKeys.BonusHitLose, false, true, false, 0));
                    foreach (SoldierManager soldier in Soldiers)
                    {
                        // The sender is skipped so its lose display is not replaced by the missed
                        // state.
                        if (soldier != sender)
                        {
                            soldier.Clickable = false;
                            soldier.BonusOver = true;
                            var rnd = GetRandomRemaining();
                            soldier.TextEffect.UpdateLoseText(rnd.ToString());
                            soldier.ShowMissed();
                        }
                    }
                    sender.ShowLose();
                    this.Publish(new SlotBonusPlaySoundPayload(SwordsOfGloryBonusSoundKeys.BonusLose, false, true, false, 0));
                    // Three seconds are added to the usual end-message delay.
                    Invoke("ShowEndMsg", BonusEndMsgTime+3);
                }
                // Runs after either branch, so a clicked soldier ignores further clicks.
                sender.Clickable = false;
            }
        }

    }
}
