/*
 * Plays the animation and text effect for one beetle in the Jewel of the Nile bonus, chosen by the
 * BeetleState passed to UpdateState. It keeps no state of its own beyond its public fields.
 */
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.JewelOfTheNileBonusLevel.Scripts
{
    public class BeetleMananger : MonoBehaviour
    {
        public enum BeetleState
        {
            Normal,
            Win,
            Lose,
            FakeLose,
        }

        private const string BeetleWinKey = "BeetleChoosen";
        private const string BeetleLosekey = "BeetleTransformToLoose";
        private const string BeetleRemainingKey = "BeetleDisabled";

        public Animator BeetleAnimator;
        public BonusTextEffects TextEffects;

        public int WinValue;

        public bool IsClickable;

        /// <summary>
        /// Normal changes nothing. Win and FakeLose write WinValue into the text, so it must be set
        /// first; FakeLose shows it through the lose text while playing the disabled animation.
        /// Animator.Play takes state names, so the constants must match states in BeetleAnimator.
        /// </summary>
        public void UpdateState(BeetleState state)
        {
            switch (state)
            {
                case BeetleState.Normal:
                    break;
                case BeetleState.Win:
                    BeetleAnimator.Play(BeetleWinKey);
                    TextEffects.UpdateWinText(WinValue.ToString());
                    TextEffects.ShowWinText(true, false);
                    break;
                case BeetleState.Lose:
                    BeetleAnimator.Play(BeetleLosekey);
                    break;
                case BeetleState.FakeLose:
                    BeetleAnimator.Play(BeetleRemainingKey);
                    TextEffects.UpdateLoseText(WinValue.ToString());
                    TextEffects.ShowLoseText(true);
                    break;
            }
        }
    }
}
