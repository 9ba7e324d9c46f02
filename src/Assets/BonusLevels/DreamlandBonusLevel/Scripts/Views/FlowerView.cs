/*
 * A single flower slot that can show one of five flowers or a mushroom. Each one is a child object
 * with its own Animator, and each flower also has a bitmap label for its win amount. Open
 * activates the child picked by flowerIndex 0–4, writes the amount and records the index.
 * OpenMashroom records -2 instead. StartBlinking and StopBlinking send Animator triggers to the
 * animator that matches OpenedFlowerIndex. Hide deactivates the slot and all children and clears
 * IsFlowerOpened but leaves OpenedFlowerIndex alone; ResetOpenedFlowerIndex sets that separately.
 */
#region Usings

using System.Globalization;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    internal class FlowerView : MonoBehaviour, IFlowerView
    {
        private IFlowerController _controller;

        [SerializeField]
        private int _flowerMatrixId;

        #region Blue

        [SerializeField]
        private GameObject _flowerBlue;

        [SerializeField]
        private BitMapLabel _flowerBlueWinAmountText;

        /// <summary>
        /// The animators are cached in Awake from the child objects, so every child must carry an
        /// Animator component.
        /// </summary>
        private Animator _flowerBlueAnimator;

        #endregion

        #region Deisy

        [SerializeField]
        private GameObject _flowerDeisy;

        [SerializeField]
        private BitMapLabel _flowerDeisyWinAmountText;

        private Animator _flowerDeisyAnimator;

        #endregion

        #region Lion

        [SerializeField]
        private GameObject _flowerLion;

        [SerializeField]
        private BitMapLabel _flowerLionWinAmountText;

        private Animator _flowerLionAnimator;

        #endregion

        #region Purple

        [SerializeField]
        private GameObject _flowerPurple;

        [SerializeField]
        private BitMapLabel _flowerPurpleWinAmountText;

        private Animator _flowerPurpleAnimator;

        #endregion

        #region Rose

        [SerializeField]
        private GameObject _flowerRose;

        [SerializeField]
        private BitMapLabel _flowerRoseWinAmountText;

        private Animator _flowerRoseAnimator;

        #endregion

        #region Mashroom

        [SerializeField]
        private GameObject _mashroom;

        private Animator _mashroomAnimator;

        #endregion

        #region Properties

        public bool IsFlowerOpened { get; private set; }

        public int OpenedFlowerIndex { get; private set; }

        public bool IsBlinking { get; private set; }

        #endregion

        public void Awake()
        {
            _controller = new FlowerController(this);

            _flowerBlueAnimator = _flowerBlue.GetComponent<Animator>();
            _flowerDeisyAnimator = _flowerDeisy.GetComponent<Animator>();
            _flowerLionAnimator = _flowerLion.GetComponent<Animator>();
            _flowerPurpleAnimator = _flowerPurple.GetComponent<Animator>();
            _flowerRoseAnimator = _flowerRose.GetComponent<Animator>();
            _mashroomAnimator = _mashroom.GetComponent<Animator>();

            // The mushroom animator stays off from Awake until LaughMashroom turns it on, so
            // showing the mushroom does not start its animation by itself.
            _mashroomAnimator.enabled = false;
        }

        public void Start()
        {
            IsBlinking = false;
        }

        public void LaughMashroom()
        {
            _mashroomAnimator.enabled = true;
        }

        #region IFlowerView implementation

        public void Hide()
        {
            // The children are switched off as well, so a later Open shows only the newly chosen
            // flower and nothing left over from an earlier open.
            gameObject.SetActive(false);

            _flowerBlue.SetActive(false);
            _flowerDeisy.SetActive(false);
            _flowerLion.SetActive(false);
            _flowerPurple.SetActive(false);
            _flowerRose.SetActive(false);
            _mashroom.SetActive(false);

            IsFlowerOpened = false;
        }

        public void Open(int winAmount, int flowerIndex, bool isFake)
        {
            BitMapLabel bitMapLabel = null;

            // For example, flowerIndex 2 with winAmount 150 activates the lion child and writes
            // "150". An index outside 0–4 activates no flower and leaves bitMapLabel null, yet the
            // slot still turns active and the index is still recorded.
            switch (flowerIndex)
            {
                case 0:
                    _flowerBlue.SetActive(true);
                    bitMapLabel = _flowerBlueWinAmountText;
                    break;
                case 1:
                    _flowerDeisy.SetActive(true);
                    bitMapLabel = _flowerDeisyWinAmountText;
                    break;
                case 2:
                    _flowerLion.SetActive(true);
                    bitMapLabel = _flowerLionWinAmountText;
                    break;
                case 3:
                    _flowerPurple.SetActive(true);
                    bitMapLabel = _flowerPurpleWinAmountText;
                    break;
                case 4:
                    bitMapLabel = _flowerRoseWinAmountText;
                    _flowerRose.SetActive(true);
                    break;
            }

            if (bitMapLabel != null)
                bitMapLabel.text = winAmount.ToString(CultureInfo.InvariantCulture);

            gameObject.SetActive(true);

            IsFlowerOpened = true;
            OpenedFlowerIndex = flowerIndex;
        }

        public void OpenMashroom()
        {
            _mashroom.SetActive(true);
            gameObject.SetActive(true);

            IsFlowerOpened = true;
            // -2 marks the slot as showing the mushroom rather than one of the flower indices 0–4.
            OpenedFlowerIndex = -2;
        }

        public void StartBlinking()
        {
            var animator = GetAppropriateAnimator();
            animator.SetTrigger("GoToBlinkStateTrigger");

            IsBlinking = true;
        }

        public void StopBlinking()
        {
            var animator = GetAppropriateAnimator();
            animator.SetTrigger("GoToIdleStateTrigger");

            IsBlinking = false;
        }

        /// <summary>
        /// StartBlinking and StopBlinking need OpenedFlowerIndex to be in 0–4. For -2, or any other
        /// value, this returns null and the SetTrigger call fails.
        /// </summary>
        private Animator GetAppropriateAnimator()
        {
            Animator animator = null;

            switch (OpenedFlowerIndex)
            {
                case 0:
                    animator = _flowerBlueAnimator;
                    break;
                case 1:
                    animator = _flowerDeisyAnimator;
                    break;
                case 2:
                    animator = _flowerLionAnimator;
                    break;
                case 3:
                    animator = _flowerPurpleAnimator;
                    break;
                case 4:
                    animator = _flowerRoseAnimator;
                    break;
            }

            return animator;
        }

        /// <summary>
        /// Hide leaves the index unchanged, so callers reset it here with a value of their
        /// choosing.
        /// </summary>
        public void ResetOpenedFlowerIndex(int defaultInvalidFlowerIndex)
        {
            OpenedFlowerIndex = defaultInvalidFlowerIndex;
        }

        #region IFlowerView implementation

        public IFlowerController Controller
        {
            get
            {
                return _controller;
            }
        }

        public int FlowerMatrixId
        {
            get
            {
                return _flowerMatrixId;
            }
        }

        #endregion

        #endregion
    }
}
