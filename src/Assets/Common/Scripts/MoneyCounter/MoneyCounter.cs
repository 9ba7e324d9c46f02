/*
 * Animates a counter from a start value to an end value over time, raising ResultUpdate with the
 * current absolute value and publishing a sound payload as the value rises. StartCounting stores
 * the range as an offset from the start, may shorten the duration, and sets IsRunning. Update then
 * samples the chosen easing function each frame until the timer reaches the duration. Within a run
 * the reported value only grows, and sounds are throttled by a minimum gap chosen from the final
 * duration.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter
{
    public class MoneyCounter : MonoBehaviorBase
    {
        private const float SoundMinTimeBase = 0.01f;

        private long _resultValue;
        private long _startValue;
        /// <summary>
        /// Distance left to count, endValue - startValue; the easing output and ResultValue are
        /// offsets within this range.
        /// </summary>
        private long _internalEndValue;

        private float _totalTimeSecs;
        private float _timer;
        private float _soundTimer;

        private string _soundType = "general_money_up";

        private float _soundMinTime = SoundMinTimeBase;
        private bool _isWithSound;

        private System.Func<float, long, long, float, float> _currentEasingFunc =
            EasingFunctions.EasingFuncByType[EasingFunctionType.Linear];

        private event System.EventHandler<GenericEventArgs<long>> ResultUpdateEvent;

        public event System.EventHandler<GenericEventArgs<long>> ResultUpdate
        {
            add
            {
                ResultUpdateEvent += value;
            }

            remove
            {
                ResultUpdateEvent -= value;
            }
        }

        public bool IsRunning { get; private set; }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            ResultUpdateEvent = null;
        }

        /// <summary>
        /// Events carry _startValue + offset, so listeners get the absolute counter value; setting
        /// the same value raises nothing.
        /// </summary>
        private long ResultValue
        {
            get
            {
                return _resultValue;
            }
            
            set
            {
                if (_resultValue == value)
                {
                    return;
                }

                _resultValue = value;
                
                if (ResultUpdateEvent == null)
                {
                    return;
                }
                
                ResultUpdateEvent(this, new GenericEventArgs<long>(_startValue + _resultValue));
            }
        }

        protected void Update()
        {
            if (!IsRunning)
            {
                return;
            }

            // A zero duration gives an infinite or NaN ratio, and neither is below 1, so such a
            // run finishes on its first frame.
            var done = _timer / _totalTimeSecs;
            long value;

            if (done < 1.0f)
            {
                value = (long)_currentEasingFunc(_timer, 0, _internalEndValue, _totalTimeSecs);
            }
            else
            {
                value = _internalEndValue;
                IsRunning = false;

                PlaySoundCycle();
            }

            // Only increases are applied, so an easing curve that dips back never makes the
            // displayed value go down.
            if (value > ResultValue)
            {
                ResultValue = value;

                PlaySoundCycle();
            }

            _timer += Time.deltaTime;
        }

        /// <summary>
        /// The timer and offset are reset before the range is computed. _startValue is set first so
        /// that an event raised by the reset already reports the new start.
        /// </summary>
        public void StartCounting(
            long startValue, 
            long endValue, 
            float timeSecs,
            BRIRENEX.Common.Helpers.EasingFunctionType easingFunction = BRIRENEX.Common.Helpers.EasingFunctionType.Linear, 
            bool isWithSound = true,
            string soundType = "general_money_up")
        {
            _startValue = startValue;
            _totalTimeSecs = timeSecs;

            _currentEasingFunc = EasingFunctions.EasingFuncByType[easingFunction];

            _isWithSound = isWithSound;

            _soundType = soundType;

            _timer = 0;
            ResultValue = 0;

            _internalEndValue = endValue - startValue;

            // Milliseconds per unit counted; runs slower than 50 ms per unit are cut to exactly 50
            // ms per unit. For example, counting 100 to 110 over 2 s gives 200, so the duration
            // becomes 0.5 s. A zero range divides in float and does not throw, and that run is
            // stopped below.
            var speed = _totalTimeSecs * 1000 / _internalEndValue;

            if (speed > 50)
            {
                _totalTimeSecs = _internalEndValue * 0.05f;
            }

            // Runs of 1.5 s or more space sounds at least 0.03 s apart, runs of about one second
            // use 0.01 s, and shorter runs play on every call.
            if (_totalTimeSecs >= 1.5f)
            {
                _soundMinTime = 0.03f;
            }
            else if (_totalTimeSecs >= 0.995f)
            {
                _soundMinTime = SoundMinTimeBase;
            }
            else
            {
                _soundMinTime = 0f;
            }

            // Starting the sound timer at the gap lets the first rise play a sound at once.
            _soundTimer = _soundMinTime;

            IsRunning = true;

            // An end at or below the start never animates: IsRunning is cleared, so Update returns
            // early and raises no further value events.
            if (_internalEndValue <= 0)
            {
                _internalEndValue = 0;
                IsRunning = false;
            }
        }

        private void PlaySoundCycle()
        {
            if (!_isWithSound)
            {
                return;
            }

            // The timer advances only on calls that skip a sound, by the current frame time, so
            // the gap is measured across rising frames rather than wall time.
            if (_soundTimer >= _soundMinTime)
            {
                _soundTimer = 0;

                Singleton<IMessenger, Messenger>.Default.Publish(new GeneralPlaySoundPayload(_soundType));
            }
            else
            {
                _soundTimer += Time.deltaTime;
            }
        }
    }
}
