/*
 * Plays the special bonus button's animator states and updates its timer and collected-amount
 * labels. SpecialBonusManager decides the state and calls UpdateState, UpdateTimerLabel and
 * ShowCollectedAmount. This class remembers the last state, so re-enabling its GameObject replays
 * the matching animation. CollectHourlyBonus plays the press animation and sends the collect
 * request.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using UnityEngine;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts.GiftsPanel
{
    public class SpecialBonusViewManager : ManagerBase
    {
        private const string TimerAnimationKey = "SpecialBonus_TimerState";
        private const string TransitionToReadyAnimationKey = "SpecialBonus_Transition";
        private const string ReadyAnimationKey = "SpecialBonus_ButtonState";
        private const string CollectAnimationKey = "SpecialBonus_Collect";
        private const string ShowBonusSumAnimationKey = "SpecialBonusLabel";

        private const string SpecialButtonPressedAnimationKey = "SpecialButton_Pressed";

        public BitMapLabel TimeLabel;
        public GameObject SpecialBonusSum;
        public BitMapLabel SumLabel;

        private Animator _buttonAnimator;
        private Animator _sumLabelAnimator;

        /// <summary>
        /// UpdateState sets this even when no animation plays, so OnEnable can replay it later.
        /// </summary>
        private SpecialBonusButtonState _currentState;

        protected override void Awake()
        {
            base.Awake();

            // The button animator sits on this GameObject. The sum animator is taken from
            // SpecialBonusSum, which must carry an Animator.
            _buttonAnimator = GetComponent<Animator>();
            _sumLabelAnimator = SpecialBonusSum.GetComponent<Animator>();
        }

        private void OnEnable()
        {
            // The enum's default (zero) value is treated as "nothing recorded" and is never
            // replayed.
            if (_currentState != default(SpecialBonusButtonState))
            {
                UpdateState(_currentState, true);
            }
        }

        public void UpdateTimerLabel(string time)
        {
            TimeLabel.text = time;
        }

        public void ShowCollectedAmount(int amount)
        {
            SumLabel.text = Singleton<StringFormatter>.Default.FormatMoney(amount);
            _sumLabelAnimator.Play(ShowBonusSumAnimationKey);
        }

        public void CollectHourlyBonus()
        {
            _buttonAnimator.Play(SpecialButtonPressedAnimationKey);
            // The state is not changed here; only the press animation plays before the request is
            // sent.
            CollectHourlyBonusNetCommand.CollectHourlyBonus();
        }

        public void UpdateState(SpecialBonusButtonState state, bool updateAnimationState = true)
        {
            _currentState = state;
            // With false, only the state is recorded. A hidden view can then catch up through
            // OnEnable.
            if (updateAnimationState)
            {
                switch (state)
                {
                    case SpecialBonusButtonState.Timer:
                        _buttonAnimator.Play(TimerAnimationKey);
                        break;

                    case SpecialBonusButtonState.TransitionToReady:
                        _buttonAnimator.Play(TransitionToReadyAnimationKey);
                        break;

                    case SpecialBonusButtonState.ReadyToCollect:
                        _buttonAnimator.Play(ReadyAnimationKey);
                        break;

                    case SpecialBonusButtonState.Collecting:
                        _buttonAnimator.Play(CollectAnimationKey);
                        // After the collect animation, the recorded state becomes Timer, so a
                        // re-enable replays the timer animation and not the collect one. This only
                        // happens when animations are updated: with false, Collecting stays
                        // recorded.
                        _currentState = SpecialBonusButtonState.Timer;
                        break;
                }
            }
        }
    }
}
