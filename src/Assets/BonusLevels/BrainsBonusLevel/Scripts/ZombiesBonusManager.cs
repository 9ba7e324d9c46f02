/*
 * Runs the zombie shooting bonus round. An ammo dialog is shown first, and when it reports
 * completion it fades out over FadeOutAnimationTime seconds and is then hidden. One bullet icon
 * per entry in WinningsList is then loaded into BulletsPanel, after which the zombies rise one by
 * one and input opens. Each accepted click on a zombie reveals the next winning value in order,
 * adds it to the score, spends a bullet and advances the step count checked by CheckForLose. The
 * bullets equal the number of steps, so the round ends with the last bullet: input closes and
 * ShowEndMsg follows after BonusEndMsgTime.
 */
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.BrainsBonusLevel.Scripts
{
    public class ZombiesBonusManager : BonusLevelManager
    {
        /// <summary>
        /// Seconds taken to fade the dialog background and ammo boxes to transparent; the same
        /// value delays DisableDialog, so the dialog is hidden only once the fade is over.
        /// </summary>
        private const float FadeOutAnimationTime = 2;

        public ZombieManager[] Zombies;
        public GameObject Bullet;
        public GameObject ShootSplash;
        public Transform BulletsPanel;
        public ZombieAmmoDialog Dialog;

        /// <summary>
        /// Number of shots in the round, equal to WinningsList.Count; it is also the number of
        /// bullets loaded.
        /// </summary>
        private int _mGameStepsNum;
        /// <summary>
        /// Index of the next WinningsList value to reveal; it is incremented once per accepted shot
        /// in CheckForLose.
        /// </summary>
        private int _mCurStepNum;
        private float _bulletWidth = 55;
        private int _currentBullets;
        private int _maxBullets;
        /// <summary>
        /// Only the z component is used, as the depth of each bullet icon.
        /// </summary>
        private Vector3 _startPos = new Vector3(-500, -325, -10);
        private List<GameObject> _bulletsDisplay = new List<GameObject>();
        private GameObject _ammoWinText;
        /// <summary>
        /// Stays false until RiseZombies starts and turns false again after the last step, so
        /// clicks outside that window are ignored.
        /// </summary>
        private bool _isInputAvailable;

        public override void Initialize()
        {
            BonusEndMsg = "Out of Ammo!";
            base.Initialize();
            InitGame();
            // OnInitialDialogComplete continues the round once the dialog finishes, receiving the
            // object that holds the ammo count label.
            Dialog.Initialize(MinimumClicks, MaximumClicks, _mGameStepsNum, OnInitialDialogComplete);
        }

        protected override void Start()
        {
            base.Start();

            Publish(new SlotBonusPlaySoundPayload(ZombiesBonusSoundKeys.Background, true, true, true));

            foreach (ZombieManager zombie in Zombies)
            {
                // Each zombie gets a click command that calls CheckLogic with that zombie as its
                // parameter.
                var command = zombie.gameObject.CreateCommand<ZombieManager>(CheckLogic);
                command.CommandParameter = zombie;
            }
        }

        private void InitGame()
        {
            _mGameStepsNum = WinningsList.Count;
            _mCurStepNum = 0;
        }

        private void OnInitialDialogComplete(GameObject ammoWinText)
        {
            _ammoWinText = ammoWinText;

            UnityAnimationHelper.CreateAnimHelper()
                .BeginAnimationPipeline(Dialog.Background)
                .AddColorAnimation(new Color(1, 1, 1, 0), FadeOutAnimationTime)
                .EndAnimationPipeline().PlayAnim();

            foreach (var dialogBox in Dialog.AmmoBoxes)
            {
                UnityAnimationHelper.CreateAnimHelper()
                .BeginAnimationPipeline(dialogBox.gameObject)
                .AddColorAnimation(new Color(1, 1, 1, 0), FadeOutAnimationTime)
                .EndAnimationPipeline().PlayAnim();
            }

            // Invoke finds the method by its name, so this string must match DisableDialog.
            Invoke("DisableDialog", FadeOutAnimationTime);
        }

        private void DisableDialog()
        {
            Dialog.gameObject.SetActive(false);
            var ammoWinTextRenderer = _ammoWinText.GetComponentInChildren<BitMapLabel>();
            StartCoroutine(AddBullets(_mGameStepsNum, ammoWinTextRenderer));
        }

        private void UpdateBullets()
        {
            // Bullet i is shown only while i is below the remaining count: with 3 loaded and 1
            // left, index 0 stays visible and indexes 1 and 2 are hidden. A count of zero hides
            // every icon.
            for (int i = 0; i < _maxBullets; i++)
            {
                if (_currentBullets == 0)
                    _bulletsDisplay[i].SetActive(false);
                else
                    _bulletsDisplay[i].SetActive(i <= (_currentBullets - 1));
            }
        }

        private IEnumerator AddBullets(int numberOfBullets, BitMapLabel ammo)
        {
            // _maxBullets records the total loaded, which bounds the loop in UpdateBullets.
            _currentBullets += numberOfBullets;
            _maxBullets = _currentBullets;

            for (int i = 0; i < numberOfBullets; i++)
            {
                var pos = BulletsPanel.position;
                // Icons run rightwards from the panel's x: with a width of 55 the first sits at x
                // + 22, the second at x + 77, the third at x + 132.
                Vector3 bulletPos = new Vector3(pos.x + 0.4f * _bulletWidth + (_bulletWidth * i), BulletsPanel.position.y, _startPos.z);
                var bullet = (GameObject)Instantiate(Bullet, bulletPos, Quaternion.identity);
                bullet.transform.parent = BulletsPanel;
                _bulletsDisplay.Add(bullet);

                // The label counts down as bullets move into the panel; with 3 bullets it reads
                // x2, x1, then x0.
                ammo.text = "x" + (numberOfBullets - i - 1);

                // Random.Range with int arguments excludes the upper bound, so this picks 0 or 1
                // and thus one of the two load sounds.
                int randomSound = Random.Range(0, 2);
                if (randomSound == 0)
                    Publish(new SlotBonusPlaySoundPayload(ZombiesBonusSoundKeys.BonusLoad1, false, true));
                else
                    Publish(new SlotBonusPlaySoundPayload(ZombiesBonusSoundKeys.BonusLoad2, false, true));

                yield return new WaitForSeconds(0.5f);
            }
            // Hides the label's parent once loading is complete, then starts the zombies rising.
            ammo.gameObject.transform.parent.gameObject.SetActive(false);
            StartCoroutine(RiseZombies());

        }

        private IEnumerator RiseZombies()
        {
            // Input opens before the first zombie appears, so a zombie can be shot while later
            // ones are still rising.
            _isInputAvailable = true;
            Publish(new SlotBonusPlaySoundPayload(ZombiesBonusSoundKeys.ZombiesRising));
            foreach (var zombie in Zombies)
            {
                zombie.gameObject.SetActive(true);
                // Waits between 1 and 2 seconds before the next zombie is activated.
                var randomTime = Random.Range(1f, 2f);
                yield return new WaitForSeconds(randomTime);
            }
        }

        private void CheckLogic(ZombieManager sender)
        {
            // A click counts only on a zombie that reports itself clickable, and only while input
            // is open.
            if (sender.IsClickable && _isInputAvailable)
            {
                if (_mCurStepNum < _mGameStepsNum)
                {
                    var value = WinningsList[_mCurStepNum];
                    sender.ShowWin(value);
                    UpdateScorePanel(value);
                    ShowSplsh();
                }

                // A bullet is spent and the step advanced on every accepted click.
                _currentBullets--;
                CheckForLose();
            }
        }

        private void ShowSplsh()
        {
            Camera cam = Camera.mainCamera;
            // Converts the cursor's screen position to world coordinates, keeping the splash's own
            // depth.
            Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);
            Vector3 position = new Vector3(point.x, point.y, ShootSplash.transform.position.z);

            // Toggling the splash off before moving it means it is enabled again at the new spot
            // even if it was still showing.
            ShootSplash.SetActive(false);
            ShootSplash.transform.position = position;
            ShootSplash.SetActive(true);
        }

        private void CheckForLose()
        {
            UpdateBullets();
            _mCurStepNum++;
            // After the last step, input closes, the lose sound plays and the end message is shown
            // after BonusEndMsgTime.
            if (_mCurStepNum >= _mGameStepsNum)
            {
                _isInputAvailable = false;
                Publish(new SlotBonusPlaySoundPayload(ZombiesBonusSoundKeys.BonusLose));            
                Invoke("ShowEndMsg", BonusEndMsgTime);
            }
        }
    }
}
