/*
 * Controls one clover item in the St. Patrick's bonus. The manager or the row sets
 * PatrickItemState and WinValue, then ChangeStateOnClick plays a blink and a sound, and 0.2 s
 * later UpdateState hides every part and shows the one for the new state. ResetItem turns the item
 * back into a clover with a random appear sound, while ShowParticles and EnableItem handle effects
 * and clicking. Entering Lose, FakeLose or FakePotOfGold, or calling ImmediateReset, sets
 * _doNotReset, after which later state changes and resets are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.St.PatricksBonusLevel.Scripts
{
    public class PatrickItemManager : MonoBehaviour
    {
        #region State

        public enum ItemState { Default, Win, Lose, PotOfGold, FakeWin, FakePotOfGold, FakeLose }

        #endregion

        #region StringConstants

        private const string BlinkAnimationState = "Blink";

        #endregion

        #region FloatConstants

        private const float ItemResetDelay = 1.5f;

        #endregion
        #region PublicVariables

        //public vars
        public ItemState PatrickItemState;
        public IDelegateCommand ItemCommand;
        public int WinValue;

        //references
        public PatrickRowManager ParentRow;
        public Animator CloverAnimator;
        public GameObject DefaultParticles;
        public GameObject WinParticles;
        public GameObject LoseParticles;

        /// <summary>
        /// The wait used by DelayedResetItem. Start and ResetItem set it to 1.5 s, and the manager
        /// raises it for a big-win item.
        /// </summary>
        public float CurrentItemResetDelay;

        #endregion

        #region PrivateVariables

        private GameObject _clover;
        private GameObject _boot;
        private GameObject _win;

        /// <summary>
        /// Dark grey applied to the pot the player missed.
        /// </summary>
        private Color FakePotOfGoldColor = new Color(0.3f, 0.3f, 0.3f);


        /// <summary>
        /// Starts as Default, the enum's first value, so a first call with Default makes
        /// ChangeStateOnClick do nothing.
        /// </summary>
        private ItemState _previousPatrickItemState;
        private BonusTextEffects _textEffect;
        private Collider2D _collider;

        /// <summary>
        /// Nothing in this class sets it back to false, so once set the lock lasts for the life of
        /// the item.
        /// </summary>
        private bool _doNotReset = false;

        
        #endregion

        #region UnityBasedMethods

        void Start()
        {
            PatrickItemState = ItemState.Default;
            CurrentItemResetDelay = ItemResetDelay;
            GatherReferences();
        }

        private void GatherReferences()
        {
            _textEffect = gameObject.GetComponentInChildren<BonusTextEffects>();
            _collider = gameObject.GetComponent<Collider2D>();
            _clover = CloverAnimator.gameObject;
            // Found by exact child name; if Find returns null, reading gameObject throws.
            _boot = transform.Find("boot_default.png").gameObject;
            _win = transform.Find("win_default.png").gameObject;
        }

        #endregion

        #region PublicMethods

        public void ChangeStateOnClick()
        {
            // Locked items ignore every later state change.
            if (_doNotReset)
            {
                return;
            }
            if (PatrickItemState == _previousPatrickItemState) //if nothing changed don't change
            {
                return;
            }
            StartCoroutine(ChangeStateAfterBlink());
        }
        


        /// <summary>
        /// Both texts get WinValue so whichever one the state shows is current. Win and FakeWin
        /// show only text, with no clover, pot or boot.
        /// </summary>
        void UpdateState()
        {
            _textEffect.UpdateWinText(WinValue.ToString());
            _textEffect.UpdateLoseText(WinValue.ToString());

            HideAllParts();

            switch (PatrickItemState)
            {
                case ItemState.Default:
                    _clover.SetActive(true);
                    break;
                case ItemState.PotOfGold:
                    _win.SetActive(true);
                    break;
                case ItemState.FakePotOfGold:
                    _win.SetActive(true);
                    ShowFakePotOfGold();
                    _doNotReset = true;
                    break;
                case ItemState.Win:
                    _textEffect.ShowWinText(false, true);
                    break;
                case ItemState.FakeWin:
                    _textEffect.ShowWinText(false, true);
                    break;
                case ItemState.FakeLose:
                    _textEffect.ShowLoseText(true);
                    _doNotReset = true;
                    break;
                case ItemState.Lose:
                    _boot.SetActive(true);
                    _doNotReset = true;
                    break;
                
            }

            // Recorded so that ChangeStateOnClick can skip a repeated call for the same state.
            _previousPatrickItemState = PatrickItemState;
        }

        void HideAllParts()
        {
            _clover.SetActive(false);
            _win.SetActive(false);
            _boot.SetActive(false);
            _textEffect.ResetTexts();
        }

        public void ResetItem()
        {
            if (_doNotReset)
            {
                return;
            }
            // Integer Random.Range excludes 3, so one of three appear sounds is picked.
            var rand = Random.Range(0, 3);

            switch (rand)
            {
                case 0:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.Appear1, false, true, false));
                    break;
                case 1:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.Appear2, false, true, false));
                    break;
                case 2:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.Appear3, false, true, false));
                    break;
                default:
                    break;
            }

            PatrickItemState = ItemState.Default;
            // Undoes any big-win extension of the reset delay.
            CurrentItemResetDelay = ItemResetDelay;
            UpdateState();
        }

        #endregion

        #region Coroutines

        IEnumerator DelayedResetItem()
        {
            yield return new WaitForSeconds(CurrentItemResetDelay);

            ResetItem();
        }

        IEnumerator ChangeStateAfterBlink()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(PatrickBonusSoundKeys.Blink, false, true, false));
            CloverAnimator.SetTrigger(BlinkAnimationState);
            yield return new WaitForSeconds(0.2f);
            UpdateState();
        }

        #endregion
        #region Particles

        /// <summary>
        /// Only PotOfGold, Win and Lose get particles, moved to this item first. Fake states show
        /// none, and particles left from before are hidden either way.
        /// </summary>
        public void ShowParticles()
        {
            HideAllParticles();
            GameObject particles = null;
            switch (PatrickItemState)
            {
                
                case ItemState.PotOfGold:
                    particles = WinParticles;
                    break;
                case ItemState.Win:
                    particles = DefaultParticles;
                    break;
                case ItemState.Lose:
                    particles = LoseParticles;
                    break;
                default:
                    break;
            }

            if (particles != null)
            {
                particles.transform.position = transform.position;
                particles.SetActive(true);
            }
        }

        void HideAllParticles()
        {
            DefaultParticles.SetActive(false);
            WinParticles.SetActive(false);
            LoseParticles.SetActive(false);
        }

        #endregion

        #region Clicking

        public void EnableItem(bool enable)
        {
            _collider.enabled = enable;
        }

        #endregion

        void ShowFakePotOfGold()
        {
            var animator = _win.GetComponent<Animator>();
            var spriteRenderer = _win.GetComponent<SpriteRenderer>();
            // Stops the pot's animation and tints it grey.
            animator.enabled = false;
            spriteRenderer.color = FakePotOfGoldColor;
        } 

        /// <summary>
        /// Puts the clover back at once, with no blink or sound, and locks the item like the final
        /// states. _previousPatrickItemState is left as it was.
        /// </summary>
        public void ImmediateReset()
        {
            Debug.Log("@@@ ImmediateReset to: " + name);
            HideAllParts();
            PatrickItemState = ItemState.Default;
            _clover.SetActive(true);
            _doNotReset = true;
        }
    }
}
