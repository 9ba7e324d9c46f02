using System;
using System.Globalization;

using UnityEngine;

using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Events;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Types;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views
{
    /// <summary>
    /// Wall stone view. A stone shows one of the stone pictures until it is broken; then it shows a
    /// diamond with its win, or the dynamite.
    /// </summary>
    public class WallStoneView : MonoBehaviour, IWallStoneView
    {
        /// <summary>
        /// Stone pictures, by the StoneIndexes values.
        /// </summary>
        [SerializeField]
        private GameObject[] _stones;

        /// <summary>
        /// Diamond pictures, by the DiamondIndexes values.
        /// </summary>
        [SerializeField]
        private GameObject[] _diamonds;

        [SerializeField]
        private GameObject _burnedStone;

        [SerializeField]
        private GameObject _dynamite;

        [SerializeField]
        private BitMapLabel _winAmountLabel;

        [SerializeField]
        private BitMapLabel _multiplierLabel;

        /// <summary>
        /// Where the pickaxe strikes the stone.
        /// </summary>
        [SerializeField]
        private Transform _pickaxeHitPoint;

        /// <summary>
        /// Wall stone controller.
        /// </summary>
        private IWallStoneController _controller;

        /// <summary>
        /// Stone animator, which plays the explosion.
        /// </summary>
        private Animator _animator;

        private bool _isInputEnabled;

        private readonly System.Random _random = new System.Random();

        #region Logic

        /// <summary>
        /// Clicks on a broken stone, or while input is disabled, are ignored.
        /// </summary>
        private void OnStoneCommand()
        {
            if (!_isInputEnabled || IsBroken)
            {
                return;
            }

            EventHandler<WallStoneClickedEventArgs> handler = Clicked;
            if (handler != null)
            {
                handler(this, new WallStoneClickedEventArgs(_controller));
            }
        }

        /// <summary>
        /// Invoked when the dynamite delay has passed.
        /// </summary>
        private void BlowUpDynamite()
        {
            _animator.SetTrigger(WallStoneAnimationTriggerKeys.ExplosionStateTriggerKey);
            DiamondRushSoundManager.PlayDynamiteExplodes();

            EventHandler handler = DynamiteBlasted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replaces the stone with the diamond and writes the win on it; a multiplied diamond also
        /// shows its multiplier.
        /// </summary>
        private void OpenDiamond(Diamond diamond)
        {
            Hide();
            IsBroken = true;

            _diamonds[diamond.DiamondIndex].SetActive(true);

            _winAmountLabel.text = diamond.MultipliedWinAmount.ToString(CultureInfo.InvariantCulture);
            _winAmountLabel.color = diamond.GetTextColor();
            _winAmountLabel.gameObject.SetActive(true);

            if (diamond.Multiplier > 1)
            {
                _multiplierLabel.text = "x" + diamond.Multiplier.ToString(CultureInfo.InvariantCulture);
                _multiplierLabel.gameObject.SetActive(true);
            }
        }

        private void PlayBrokenStoneSound()
        {
            switch (_random.Next(0, 4))
            {
                case 0:
                    DiamondRushSoundManager.PlayBrokenStone1();
                    break;
                case 1:
                    DiamondRushSoundManager.PlayBrokenStone2();
                    break;
                case 2:
                    DiamondRushSoundManager.PlayBrokenStone3();
                    break;
                default:
                    DiamondRushSoundManager.PlayBrokenStone4();
                    break;
            }
        }

        private void PlayDiamondSound(Diamond diamond)
        {
            switch (diamond.Multiplier)
            {
                case 2:
                    DiamondRushSoundManager.PlayWinX2();
                    return;
                case 3:
                    DiamondRushSoundManager.PlayWinX3();
                    return;
            }

            switch (_random.Next(0, 6))
            {
                case 0:
                    DiamondRushSoundManager.PlayDiamond1();
                    break;
                case 1:
                    DiamondRushSoundManager.PlayDiamond2();
                    break;
                case 2:
                    DiamondRushSoundManager.PlayDiamond3();
                    break;
                case 3:
                    DiamondRushSoundManager.PlayDiamond4();
                    break;
                case 4:
                    DiamondRushSoundManager.PlayDiamond5();
                    break;
                default:
                    DiamondRushSoundManager.PlayDiamond6();
                    break;
            }
        }
        #endregion

        #region IWallStoneView implementation

        public event EventHandler<WallStoneClickedEventArgs> Clicked;

        public event EventHandler DynamiteBlasted;

        public IWallStoneController Controller
        {
            get
            {
                return _controller;
            }
        }

        public Vector3 PickaxeHitPosition
        {
            get
            {
                return _pickaxeHitPoint != null ? _pickaxeHitPoint.position : transform.position;
            }
        }

        public bool IsBroken { get; private set; }

        /// <summary>
        /// A stone that was never broken gets the burned picture; a broken one keeps what it shows.
        /// </summary>
        public void ChangeToBurnedView()
        {
            if (IsBroken)
            {
                return;
            }

            Hide();
            _burnedStone.SetActive(true);
        }

        public void ShowDiamond(Diamond diamond)
        {
            OpenDiamond(diamond);
            PlayBrokenStoneSound();
            PlayDiamondSound(diamond);
        }

        public void ShowFakeDiamond(Diamond diamond)
        {
            OpenDiamond(diamond);
        }

        public void ShowDynamite(float blowUpDelay)
        {
            Hide();
            IsBroken = true;

            _dynamite.SetActive(true);
            DiamondRushSoundManager.PlayDynamiteAboutToExplode();

            Invoke("BlowUpDynamite", blowUpDelay);
        }

        /// <summary>
        /// Makes the stone clickable, with input enabled: the wall turns it off only while the
        /// pickaxe swings.
        /// </summary>
        public void InitializeView()
        {
            _animator = GetComponent<Animator>();
            gameObject.CreateCommand(OnStoneCommand);
            EnableInput();
        }

        public void InitializeLogic()
        {
            _controller = new WallStoneController(this);
        }

        public void Hide()
        {
            foreach (GameObject stone in _stones)
            {
                stone.SetActive(false);
            }

            foreach (GameObject diamond in _diamonds)
            {
                diamond.SetActive(false);
            }

            _burnedStone.SetActive(false);
            _dynamite.SetActive(false);
            _winAmountLabel.gameObject.SetActive(false);
            _multiplierLabel.gameObject.SetActive(false);
        }

        public void SwitchToStoneView(int stoneIndex)
        {
            Hide();
            _stones[stoneIndex].SetActive(true);
        }

        public void EnableInput()
        {
            _isInputEnabled = true;
        }

        public void DisableInput()
        {
            _isInputEnabled = false;
        }
        #endregion
    }
}
