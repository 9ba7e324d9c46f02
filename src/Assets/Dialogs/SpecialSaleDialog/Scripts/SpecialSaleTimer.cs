/*
 * Counts down the sale's remaining seconds once per second into an HH:mm:ss label. When the count
 * reaches zero it stops and the label's alpha starts pulsing indefinitely.
 */
namespace cyreno.SlotsClub.Assets.Dialogs.SpecialSaleDialog.Scripts
{
    using System;
    using System.Collections;
    using System.Globalization;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Fonts.BitmapFont;

    public class SpecialSaleTimer : MonoBehaviorBase
    {
        private const string MethodUpdate = "UpdateLabel";

        private const string TimeFormat = "HH:mm:ss";
        private const long TwentyFourHoursSecs = 24 * 60 * 60;

        public BitMapLabel TimeTextLabel;
        public BitMapLabel TimeLabel;
        private float _time;
        private int _timeLeftSecs;

        protected override void Awake()
        {
            base.Awake();

            TimeLabel.text = string.Empty;
            // The caption stays hidden until a time within range has been written.
            TimeTextLabel.enabled = false;
        }

        public void Init(int timeLeftSecs)
        {
            _timeLeftSecs = timeLeftSecs;
            SetTimeLabel();

            // UpdateLabel first runs one second after Init, then every second.
            InvokeRepeating(MethodUpdate, 1f, 1f);
        }

        private void UpdateLabel()
        {
            _timeLeftSecs--;
            SetTimeLabel();

            if (_timeLeftSecs <= 0)
            {
                // Stops the countdown so the value is not decremented below zero by further calls.
                CancelInvoke(MethodUpdate);
                StartCoroutine(Flicker());
            }
        }

        private void SetTimeLabel()
        {
            // Values above 24 hours or below zero leave the label as it was. In that case the
            // caption also stays hidden if nothing has been shown yet.
            if (_timeLeftSecs > TwentyFourHoursSecs || _timeLeftSecs < 0)
            {
                return;
            }

            // The seconds become a DateTime from tick zero so the time-of-day format can print
            // them. For example, 3725 seconds prints "01:02:05".
            var dt = new DateTime(TimeSpan.FromSeconds(_timeLeftSecs).Ticks);
            var timeTxt = dt.ToString(TimeFormat, CultureInfo.InvariantCulture);
            TimeLabel.text = timeTxt;
            TimeTextLabel.enabled = true;
        }

        private IEnumerator Flicker()
        {
            while (true)
            {
                _time += UnityEngine.Time.deltaTime;
                var newAlpha = GetNextValue(_time);
                SetNewAlpha(newAlpha);

                yield return null;
            }
        }

        private void SetNewAlpha(float newAlpha)
        {
            var newColor = TimeLabel.color;
            newColor.a = newAlpha;
            TimeLabel.color = newColor;
        }

        private float GetNextValue(float currentTime)
        {
            // 0.06 * 90 = 5.4 radians per second, so alpha swings between 0 and 1 with a period of
            // about 1.16 seconds.
            var result = 0.5f + Math.Cos(0.06f * ((currentTime * 90))) / 2;
            return (float) result;
        }
    }
}
