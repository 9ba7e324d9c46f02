/*
 * Runs the Christmas bonus round. Each gift box clicked while winnings remain reveals the next
 * value from WinningsList in order, adds it to the score and plays one of three win sounds. Once
 * the list is used up, the next box clicked is shown as a loss, every unopened box is revealed
 * with a value from GetRandomRemaining, and the end message follows after BonusEndMsgTime. The
 * manager drives each box by setting its State, WinValue and Clickable and then calling
 * StateUpdate.
 */
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Extensions;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.ChristmasBonusLevel.Scripts
{
    /// <summary>
    /// Manages the logic of ChristmasBonus Level
    /// </summary>
    public class ChristmasBonusManager : BonusLevelManager
    {
        private const float CountAnimationTime = 1f;
        private const int AmountOfChests = 6;

        public GiftBoxManager[] GiftBoxes;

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

            Publish(new SlotBonusPlaySoundPayload(ChristmasBonusSoundKeys.Background, true, true, true));
        }

        private void InitGame()
        {
            _mCurStepNum = 0;
            _mGameStepsNum = WinningsList.Count;

            // Each gift box gets a click command that calls CheckLogic with that box as its
            // parameter.
            foreach (var giftBox in GiftBoxes)
            {
                var command = giftBox.gameObject.CreateCommand<GiftBoxManager>(CheckLogic);
                command.CommandParameter = giftBox;
            }
        }

        private void CheckLogic(GiftBoxManager sender)
        {
            // Each box is handled at most once: Clickable is cleared at the end of this block, and
            // ShowRemaining clears it on every box when the round ends.
            if (sender.Clickable)
            {
                if (_mCurStepNum < _mGameStepsNum)
                {
                    sender.WinValue = WinningsList[_mCurStepNum];
                    UpdateScorePanel(sender.WinValue);
                    sender.State = GiftBoxManager.GiftBoxState.Win;
                    sender.StateUpdate();

                    // Random.Range with int arguments excludes 3, so the result is 0, 1 or 2 and
                    // each win sound has an equal chance.
                    var soundVariant = Random.Range(0, 3);
                    switch (soundVariant)
                    {
                        case 0:
                            Publish(new SlotBonusPlaySoundPayload(ChristmasBonusSoundKeys.BonusWin1));
                            break;
                        case 1:
                            Publish(new SlotBonusPlaySoundPayload(ChristmasBonusSoundKeys.BonusWin2));
                            break;
                        case 2:
                            Publish(new SlotBonusPlaySoundPayload(ChristmasBonusSoundKeys.BonusWin3));
                            break;
                    }

                    _mCurStepNum++;
                }
                else //end
                {
                    // The first click after every winning value has been used opens a losing box
                    // and ends the round.
                    sender.State = GiftBoxManager.GiftBoxState.Lose;
                    sender.StateUpdate();
                    ShowRemaining();

                    Invoke("ShowEndMsg", BonusEndMsgTime);
                }
                sender.Clickable = false;
            }
        }

        private void ShowRemaining()
        {
            foreach (var giftBox in GiftBoxes)
            {
                giftBox.Clickable = false;
                // Only boxes still in the Normal state, that is never opened, are given a value
                // from GetRandomRemaining and shown as remaining.
                if (giftBox.State == GiftBoxManager.GiftBoxState.Normal)
                {
                    giftBox.WinValue = GetRandomRemaining();
                    giftBox.State = GiftBoxManager.GiftBoxState.Remaining;
                    giftBox.StateUpdate();
                }
            }
        }
    }
}
