/*
 * Tracks the view's spin state and announces spin start and stop through one static
 * SlotViewStateEvents instance. Each public method logs a trace, sets the state and then raises
 * the matching event, so subscribers see the new state already set.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class SlotViewBase : MonoBehaviour
    {
        /// <summary>
        /// Static, so every SlotViewBase shares it and a subscriber hears spins from any view.
        /// </summary>
        public static SlotViewStateEvents SlotViewStateEvent = new SlotViewStateEvents();

        private SlotStates _currentState = SlotStates.Stopped;
        private float _timeSpinPassedSeconds;
        private float _timeForOneSpinSeconds = 2f;

        void Start()
        {
        }

        void Update()
        {
            switch (_currentState)
            {
                case SlotStates.StartSpinning:
                    break;

                case SlotStates.Spinning:
                    break;

                case SlotStates.StopSpinning:
                    break;

                case SlotStates.Stopped:
                    break;
            }
        }

        public void OnSpinStartHappened()
        {
            LogHelper.Log(LogOperationType.Trace, "SlotViewBase: OnSpinStartHappened", LogTarget.Console);
            _currentState = SlotStates.StartSpinning;
            SlotViewStateEvent.OnSpinStarted();
        }

        public void OnSpinStoppingHappened()
        {
            LogHelper.Log(LogOperationType.Trace, "SlotViewBase: OnSpinStoppingHappened", LogTarget.Console);
            // Subscribers are told when stopping begins, while the state is StopSpinning.
            _currentState = SlotStates.StopSpinning;
            SlotViewStateEvent.OnSpinStopped();
        }
    }
}
