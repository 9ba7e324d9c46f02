/*
 * Runs a Vikings pick game: the player picks the left or right land with an arrow, the ship sails
 * that way and that side's TreasureManager shows its chests. Each chest click calls CheckLogic,
 * which pays the next WinningsList entry while _mCurStepNum is below the entry count, and
 * otherwise plays a lose, reveals the unopened chests with random amounts and ends the level
 * through ShowLose. Both arrows are disabled after the first pick, so only one side's chests are
 * shown.
 */
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.VikingsBonusLevel.Scripts
{
    public class VikingsBonusManager : BonusLevelManager 
    {
        #region fields

        public Animator LandsLeft;

        public Animator LandsRight;

        public Animator Fog;

        public TreasureManager LeftTreasure;

        public TreasureManager RightTreasure;

        public ShipManager Ship;

        public GameObject Skull;

        private SpriteRenderer[] _landsLeft;

        private SpriteRenderer[] _landsRight;

        private VikingArrowButtonsCommand _leftArrowCmd;

        private VikingArrowButtonsCommand _rightArrowCmd;

        private int _mGameStepsNum;

        private int _mCurStepNum;

        #endregion

        public override void Initialize()
        {
            base.Initialize();

            InitGame();
        }

        protected override void Start()
        {
            base.Start();

            this.Publish(new SlotBonusPlaySoundPayload(VikingsBonusSoundKeys.Background, true, true, true, 0u));
        }

        private void InitGame()
        {
            _mCurStepNum = 0;
            _mGameStepsNum = WinningsList.Count;
            // Each side's children hold alternative land sprites; SetupLands shows one of them.
            _landsLeft = LandsLeft.gameObject.GetComponentsInChildren<SpriteRenderer>();
            _landsRight = LandsRight.gameObject.GetComponentsInChildren<SpriteRenderer>();
            _leftArrowCmd = (VikingArrowButtonsCommand) LandsLeft.gameObject.CreateVikingsArrowButtonCommand<bool>(OnArrowClick);
            _rightArrowCmd = (VikingArrowButtonsCommand) LandsRight.gameObject.CreateVikingsArrowButtonCommand<bool>(OnArrowClick);
            // The parameter tells OnArrowClick which arrow fired: true for left, false for right.
            _leftArrowCmd.CommandParameter = true;
            _rightArrowCmd.CommandParameter = false;
            SetupLands();
        }

        private void SetupLands()
        {
            foreach (var l in _landsLeft)
            {
                l.gameObject.SetActive(false);
            }
            foreach (var l in _landsRight)
            {
                l.gameObject.SetActive(false);
            }
            // Picks one sprite per side at random; Range with ints excludes the upper bound, so
            // three sprites give 0, 1 or 2. The shown sprite becomes the arrow's SpriteRend so a
            // press darkens the visible land.
            var idxLeft = UnityEngine.Random.Range(0, _landsLeft.Length);
            var idxRight = UnityEngine.Random.Range(0, _landsRight.Length);
            _landsLeft[idxLeft].gameObject.SetActive(true);
            _landsRight[idxRight].gameObject.SetActive(true);
            _leftArrowCmd.SpriteRend = _landsLeft[idxLeft];
            _rightArrowCmd.SpriteRend = _landsRight[idxRight];
        }

        private void OnArrowClick(bool isLeft)
        {
            // Both arrows are disabled so only the first pick takes effect.
            _leftArrowCmd.IsEnabled = false;
            _rightArrowCmd.IsEnabled = false;
            Fog.Play("FogAnimation");
            
            this.Publish(new SlotBonusPlaySoundPayload(VikingsBonusSoundKeys.Row, false, true, false, 0u));
            
            if (isLeft)
            {
                LandsLeft.Play("LandsAnimation");
                LandsRight.Play("RightOutLandsAnimation");
                LeftTreasure.gameObject.SetActive(true);
                LeftTreasure.FadeInTreasure();
                Ship.GoLeft();
            }
            else
            {
                LandsRight.Play("LandsAnimation");
                LandsLeft.Play("LeftOutLandsAnimation");
                RightTreasure.gameObject.SetActive(true);
                RightTreasure.FadeInTreasure();
                Ship.GoRight();
            }
        }

        public void CheckLogic(Animator sender, TreasureManager manager)
        {
            this.Publish(new SlotBonusPlaySoundPayload(VikingsBonusSoundKeys.OpenBox, false, true, false, 0u));
            
            // Each winning click consumes one entry; with two entries the first two chests win and
            // the third click loses.
            if (_mCurStepNum < _mGameStepsNum)
            {
                UpdateScorePanel(WinningsList[_mCurStepNum]);
                manager.SetState(TreasureManager.State.Win, sender, WinningsList[_mCurStepNum]);
                
                // Range(0, 3) returns 0, 1 or 2, choosing one of three win sounds evenly.
                var soundIdx = UnityEngine.Random.Range(0, 3);
                switch (soundIdx)
                {
                    case 0:
                        this.Publish(new SlotBonusPlaySoundPayload(VikingsBonusSoundKeys.BonusWin1, false, true, false, 0u));
                        break;
                    case 1:
                        this.Publish(new SlotBonusPlaySoundPayload(VikingsBonusSoundKeys.BonusWin2, false, true, false, 0u));
                        break;
                    case 2:
                        this.Publish(new SlotBonusPlaySoundPayload(VikingsBonusSoundKeys.BonusWin3, false, true, false, 0u));
                        break;
                }

                _mCurStepNum++;
            }
            else
            {
                manager.SetState(TreasureManager.State.Lose, sender, 0);
                // The clicked chest's command was already disabled in
                // TreasureManager.OnChestClick, so only unopened chests get random amounts.
                ShowRemaining(manager);
                // Invoke calls ShowLose by name after 2.5 s; it shows the skull and schedules
                // ShowEndMsg.
                Invoke("ShowLose", 2.5f);
            }
        }

        private void ShowLose()
        {
            this.Publish(new SlotBonusPlaySoundPayload(VikingsBonusSoundKeys.BonusLose, false, true, false, 0u));
            Skull.SetActive(true);
            Invoke("ShowEndMsg", BonusEndMsgTime);
        }

        private void ShowRemaining(TreasureManager manager)
        {
            var remaining = manager.GetRemainingTreasure();
            foreach (var obj in remaining)
            {
                manager.SetState(TreasureManager.State.FakeWin, obj, GetRandomRemaining());
            }
        }
    }
}
