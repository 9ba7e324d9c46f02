/*
 * Drives one clickable prize item in the Sherwood bonus round. While it is idle, a coroutine
 * replays a rotate animation at random intervals. Once the owner sets SherwoodItemState and
 * WinValue and calls UpdateState, the item shows win or lose text through BonusTextEffects, greys
 * its sprites, and stops the idle loop. DarkenItem uses the renderer array cached in Start, so it
 * must not run before Start.
 */
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.SherwoodCatsBonusLevel.Scripts
{
    public class SherwoodItemManager : MonoBehaviour
    {
        #region State

        /// <summary>
        /// Only Win, Lose, FakeWin, FakeLose and Missed change the item's look in UpdateState; the
        /// other values leave it as it is.
        /// </summary>
        public enum ItemState { Default, Win, Lose, WinAll, FakeWin, FakeLose, Missed, LastWin, FakeLastWin }

        #endregion

        #region ConstantStrings

        private const string IdleStateName = "Rotate";

        #endregion

        #region PublicVariables

        //references
        public Animator ItemAnimator;
        public BonusTextEffects TextEffects;

        //public vars
        public int WinValue = 0;
        public ItemState SherwoodItemState = ItemState.Default;

        //bools
        public bool IsClickable = true;
        public bool AnimateIdle = true;

        #endregion

        #region PrivateVariables

        private SpriteRenderer[] _renderers;
        /// <summary>
        /// 55% grey that DarkenItem applies as the tint of every child sprite.
        /// </summary>
        private Color _darkColor = new Color(0.55f, 0.55f, 0.55f);

        #endregion

        #region UnityBasedMethods

        void Start()
        {
            // Cached once, so sprites added under the item later are not darkened.
            _renderers = GetComponentsInChildren<SpriteRenderer>();

            StartCoroutine(PlayIdleAnimation());
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        #endregion

        #region Coroutines

        IEnumerator PlayIdleAnimation()
        {
            // Clearing AnimateIdle ends the loop after the current wait. The check after the wait
            // skips one last play if the flag was cleared during it.
            while (AnimateIdle)
            {
                // A random gap of 1.5 to 3 seconds lets items that start together drift out of
                // step.
                var rnd = Random.Range(1.5f, 3.0f);
                yield return new WaitForSeconds(rnd);

                if (AnimateIdle)
                {
                    ItemAnimator.Play(IdleStateName);
                }
            }
        }

        #endregion

        #region Methods

        public void UpdateState()
        {
            switch (SherwoodItemState)
            {
                case ItemState.Default:
                    break;
                case ItemState.WinAll:
                    break;
                case ItemState.Win:
                    // Win passes true as the first flag; FakeWin below makes the same call with
                    // false.
                    TextEffects.UpdateWinText(WinValue.ToString());
                    TextEffects.ShowWinText(true, true);
                    break;
                case ItemState.Lose:
                    DarkenItem();
                    break;
                case ItemState.FakeWin:
                    TextEffects.UpdateWinText(WinValue.ToString());
                    TextEffects.ShowWinText(false, true);
                    break;
                case ItemState.FakeLose:
                    DarkenItem();
                    break;
                case ItemState.Missed:
                    DarkenItem();
                    TextEffects.UpdateLoseText(WinValue.ToString());
                    TextEffects.ShowLoseText(true);
                    break;
                default:
                    break;
            }
            // Runs for every state, so any UpdateState call ends the idle coroutine, and setting
            // AnimateIdle back to true later does not restart it.
            AnimateIdle = false;
        }

        public void DarkenItem()
        {
            foreach (var r in _renderers)
            {
                r.color = _darkColor;
            }
        }

        #endregion

    }
}
