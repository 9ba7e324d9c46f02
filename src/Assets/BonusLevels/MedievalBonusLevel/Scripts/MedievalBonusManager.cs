/*
 * Runs the catapult bonus round. Initialize wires each tower's command to OnTowerCommand and opens
 * CartsDialog. When the dialog is dismissed, OnInitialDialogComplete arms the rock and shot
 * counter and fades the dialog, and DisableDialog opens input once the fade ends. A tower click
 * spends a shot and launches the rock with input closed, so only one rock flies at a time.
 * OnRockHitCallback then damages the tower, adds its winning to the score, and either reopens
 * input or ends the round.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts
{
    public class MedievalBonusManager : BonusLevelManager
    {
        private const float CountAnimationTime = 1f;
        private const float FadeOutAnimationTime = 2f;
        public CatapultRock CatapultRock;
        public RocksCountPanel ProjectileCountPanel;
        public CartsDialog CartsDialog;
        public BitMapLabel GameOverLabel;
		public List<Tower> Towers;

		public GameObject Knight;

		public Animator Catapult;

		public Animator Rock;

        private int _shotsCount;
        private int _currentClick;
        private bool _isInputAvailable;
        public bool IsTest;

		public override void Initialize()
        {
            BonusEndMsg = "Out of Rocks";
            base.Initialize();
            ProjectileCountPanel.Count.text = string.Empty;

			foreach (var tower in Towers)
	        {
		        // The tower itself is the command parameter, so OnTowerCommand receives the
		        // clicked tower.
		        var command = tower.gameObject.CreateCommand<Tower>(OnTowerCommand);
				command.CommandParameter = tower;
	        }

            // The chosen cart shows WinningsList.Count, the same number later given to the shot
            // counter; the other carts show random counts between MinimumClicks and MaximumClicks.
            CartsDialog.Initialize(MinimumClicks, MaximumClicks, WinningsList.Count, OnInitialDialogComplete);
        }

        protected override void Start()
        {
            base.Start();
            Publish(new cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.SlotBonusPlaySoundPayload(MedievalBonusSoundKeys.Background, true, true, true));
        }

        private void OnInitialDialogComplete()
        {
            CatapultRock.gameObject.SetActive(true);
            CatapultRock.Initialize(OnRockHitCallback);
            ProjectileCountPanel.Initialize(WinningsList.Count);

            UnityAnimationHelper.CreateAnimHelper()
                                .BeginAnimationPipeline(CartsDialog.Background, WrapMode.Once)
                                .AddColorAnimation(new Color(1, 1, 1, 0), FadeOutAnimationTime, 0, 0.0f)
                                .EndAnimationPipeline()
                                .PlayAnim();

            UnityAnimationHelper.CreateAnimHelper()
                                .BeginAnimationPipeline(CartsDialog.Draker, WrapMode.Once)
                                .AddColorAnimation(new Color(0, 0, 0, 0), FadeOutAnimationTime, 0, 0.0f)
                                .EndAnimationPipeline()
                                .PlayAnim();

            foreach (var cart in CartsDialog.Carts)
                UnityAnimationHelper.CreateAnimHelper()
                                    .BeginAnimationPipeline(cart.gameObject, WrapMode.Once)
                                    .AddColorAnimation(new Color(1, 1, 1, 0), FadeOutAnimationTime, 0, 0.0f)
                                    .EndAnimationPipeline()
                                    .PlayAnim();


            // DisableDialog is called by name once the fades have finished.
            Invoke("DisableDialog", FadeOutAnimationTime);
        }

        private void DisableDialog()
        {
            CartsDialog.gameObject.SetActive(false);

            _isInputAvailable = true;
            InitTowerBlinks();
        }

        private void InitTowerBlinks()
        {
            foreach (var tower in Towers)
            {
				tower.Blink = true;
				tower.ResetBlinkTime();
            }
        }

        private void OnTowerCommand(Tower tower)
        {
            // Destroyed towers, and clicks while a rock is in flight, are ignored; an undamaged
            // tower takes two hits to reach Destroyed.
            if (tower.TowerState == TowerState.Destroyed || _isInputAvailable == false) return;
            // The collider is turned on so the rock can hit this tower, and OnRockHitCallback
            // turns it off again.
            tower.collider.enabled = true;
            tower.WinValue = WinningsList[_currentClick];
            _isInputAvailable = false;
            // With 3 winnings, the three clicks get WinningsList[0], [1] and [2] and leave 2, 1
            // and 0 shots, so _currentClick stays in range and the third hit ends the game.
            _shotsCount = ProjectileCountPanel.CountDownProjectile();
			this.Publish(new cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.SlotBonusPlaySoundPayload(MedievalBonusSoundKeys.Yeah));
			Knight.GetComponent<Animation>().Play();
            Catapult.enabled = true;
            Rock.enabled = true;
			Catapult.Play(0);
			Rock.Play(0);
            InitTowerBlinks();
            CatapultRock.DelayedLaunch(tower.transform.position);
        }

        private void OnRockHitCallback(GameObject hitObject)
        {
			var tower = hitObject.GetComponent<Tower>();

            // The rock has already been reset by CatapultRock before this runs.
            if (tower == null) return;
            tower.collider.enabled = false;
            tower.LevelDownState();
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    this.Publish(new cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.SlotBonusPlaySoundPayload(MedievalBonusSoundKeys.BonusWin1));
                    break;
                case 1:
                    this.Publish(new cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.SlotBonusPlaySoundPayload(MedievalBonusSoundKeys.BonusWin2));
                    break;
                case 2:
                    this.Publish(new cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.SlotBonusPlaySoundPayload(MedievalBonusSoundKeys.BonusWin3));
                    break;
            }

            _currentClick++;
            UpdateScorePanel(tower.WinValue);

            // Input reopens only if shots remain; after the last hit it stays closed while the end
            // message is scheduled.
            _isInputAvailable = !CheckGameOver();
        }

        private bool CheckGameOver()
        {
            // The count comes from RocksCountPanel, which never goes below 0.
            if (_shotsCount <= 0)
            {
				Rock.gameObject.SetActive(false);
                GameOverLabel.gameObject.SetActive(true);
                GameOverLabel.gameObject.GetComponent<Animation>().Play();
                Invoke("ShowEndMsg", BonusEndMsgTime);
                return true;
            }

            return false;
        }
    }
}
