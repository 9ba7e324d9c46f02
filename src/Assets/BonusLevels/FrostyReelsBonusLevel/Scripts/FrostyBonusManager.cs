/*
 * Runs a lake-fishing bonus round. Initialize gives each lake a click command that routes to
 * CheckLogic. While WinningsList still has entries, CheckLogic takes the next value and moves a
 * random fish onto the clicked lake; after that, it moves the bear there instead. The fields
 * _objectToDisplay, _isLose and _winValue carry that outcome to UpdateLake, so UpdateLake depends
 * on a click having been handled first. Clicks stay blocked from each accepted click until the
 * fish coroutine finishes, and a losing click leaves them blocked while the end message is
 * scheduled.
 */
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.BonusLevels.FrostyReelsBonusLevel.Scripts
{
    public class FrostyBonusManager : BonusLevelManager
    {
        // Win objects
        public List<GameObject> Lakes;
        /// <summary>
        /// On each winning click one fish is picked at random, so the same fish can be picked again
        /// and moved to a new lake.
        /// </summary>
        public List<GameObject> Fish;
        /// <summary>
        /// Shown on the first click after every winning value has been used, placed 36 units above
        /// the clicked lake.
        /// </summary>
        public GameObject Bear;
        /// <summary>
        /// Target that a caught fish drifts toward, 10 units further along z than the bucket
        /// itself.
        /// </summary>
        public Transform Buket;
        public BonusTextEffects TextController;
        /// <summary>
        /// Gets the "Win" or "Lose" trigger on each click, and its "ChukchiKid_default" state is
        /// one of the two stop conditions in CheckFishAnimation.
        /// </summary>
        public Animator Fisherman;

        public override void Initialize()
        {
            base.Initialize();

            InitGame();
        }

        protected override void Start()
        {
            base.Start();

            Publish(new SlotBonusPlaySoundPayload(FrostyBonusSoundKeys.Background, true, true, true, 0));
        }

        // Logic

        private int _mGameStepsNum;
        private int _mCurStepNum;
        private GameObject _objectToDisplay;
        private bool _isLose;
        private int _winValue;
        /// <summary>
        /// Cleared on each accepted click and set again only when CheckFishAnimation ends.
        /// </summary>
        private bool _isClickable = true;

        private void InitGame()
        {
            _mGameStepsNum = WinningsList.Count;
            _mCurStepNum = 0;

            for (int i = 0; i < Lakes.Count; i++)
            {
                // The lake's own transform is passed as the command parameter, so CheckLogic knows
                // where to place the text, fish or bear.
                var cmd = Lakes[i].gameObject.CreateCommand<Transform>(CheckLogic);
                cmd.CommandParameter = Lakes[i].transform;
            }
        }

        private void CheckLogic(Transform sender)
        {
            if (_isClickable)
            {
                // The hook sound plays for every accepted click, win or lose.
                this.Publish(new SlotBonusPlaySoundPayload(FrostyBonusSoundKeys.BonusHook));

                if (_mCurStepNum < _mGameStepsNum)
                {
                    _isLose = false;
                    _winValue = WinningsList[_mCurStepNum];

                    TextController.UpdateWinText(_winValue.ToString());
                    // Moves the win text over the clicked lake but keeps the text's own z.
                    TextController.transform.position = new Vector3(
                        sender.position.x, sender.position.y, TextController.transform.position.z);

                    Fisherman.SetTrigger("Win");

                    // Integer Random.Range excludes the upper bound, so this gives 0 to Fish.Count
                    // - 1, and Fish needs at least one entry.
                    int fish = UnityEngine.Random.Range(0, Fish.Count);
                    Fish[fish].transform.position = sender.position;
                    _objectToDisplay = Fish[fish];
                    _mCurStepNum++;
                }
                else
                {
                    Fisherman.SetTrigger("Lose");
                    _isLose = true;

                    Bear.transform.position = new Vector3(sender.position.x, sender.position.y + 36f, sender.position.z);
                    _objectToDisplay = Bear;
                }

                // Blocks further clicks until the fish coroutine re-enables them; on a loss
                // nothing re-enables them.
                _isClickable = false;
            }
        }

        /// <summary>
        /// Acts on the outcome stored by the last CheckLogic call and shows the object it placed;
        /// before any click, _objectToDisplay is still unset.
        /// </summary>
        public void UpdateLake()
        {
            _objectToDisplay.SetActive(true);

            if (!_isLose)
            {
                // Gives 0, 1 or 2, one value per win sound below.
                var randWin = UnityEngine.Random.Range(0, 3);
                switch (randWin)
                {
                    case 0:
                        this.Publish(new SlotBonusPlaySoundPayload(FrostyBonusSoundKeys.BonusWin1, false, true, false, 0));
                        break;

                    case 1:
                        this.Publish(new SlotBonusPlaySoundPayload(FrostyBonusSoundKeys.BonusWin2, false, true, false, 0));
                        break;

                    case 2:
                        this.Publish(new SlotBonusPlaySoundPayload(FrostyBonusSoundKeys.BonusWin3, false, true, false, 0));
                        break;
                }

                UpdateScorePanel(_winValue);
                TextController.ShowWinText(true, false);

                var objAnim = _objectToDisplay.GetComponent<Animator>();
                StartCoroutine(CheckFishAnimation(objAnim));
            }
            else
            {
                this.Publish(new SlotBonusPlaySoundPayload(FrostyBonusSoundKeys.BonusLose, false, true, false, 0));
                // Calls ShowEndMsg by name after BonusEndMsgTime seconds.
                Invoke("ShowEndMsg", BonusEndMsgTime);
            }
        }

        IEnumerator CheckFishAnimation(Animator anim)
        {
            var fishClipState = anim.GetCurrentAnimatorStateInfo(0);
            var fishermanClipSate = Fisherman.GetCurrentAnimatorStateInfo(0);

            // The loop stops as soon as either the fish reaches "IsHidden" or the fisherman
            // reaches "ChukchiKid_default", and the states are read again each frame.
            while (!fishClipState.IsName("IsHidden") && !fishermanClipSate.IsName("ChukchiKid_default"))
            {
                // Each frame covers 5% of the remaining distance, so a fish 100 units away is 95
                // away after one frame; the easing depends on frame rate.
                _objectToDisplay.transform.position = Vector3.Lerp(
                    _objectToDisplay.transform.position,
                    new Vector3(Buket.position.x, Buket.position.y, Buket.position.z + 10),
                    0.05f);

                fishClipState = anim.GetCurrentAnimatorStateInfo(0);
                fishermanClipSate = Fisherman.GetCurrentAnimatorStateInfo(0);
                yield return null;
            }

            // Hides the fish and opens the lakes for the next click.
            anim.gameObject.SetActive(false);
            _isClickable = true;
        }
    }

    public class FrostyBonusSoundKeys
    {
        public const string Background = "background";
        public const string BonusLose = "bonus_lose";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
        public const string BonusHook = "bonus_hook";
    }
}
