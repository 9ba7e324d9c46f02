/*
 * Shows a number on a two-sided card and changes it by rotating the card 180 degrees about its X
 * axis, writing the new text on the hidden label first. FlipNumber keeps only the latest requested
 * number. If a flip is running, Update starts the next one when the current flip ends. Flip
 * duration follows how long the flipper sat idle, so rapid updates flip fast and sparse ones flip
 * slowly.
 */
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.NumberFlipper
{
    public class NumberFlipper : MonoBehaviorBase
    {
        private const float MaximumFlippingTimeSecs = 0.9f;
        private const float MinimumFlippingTimeSecs = 0.2f;

        public BitMapLabel FrontLabel;
        public BitMapLabel BackLabel;

        private Transform _thisTransform;

        private float _flippingTimer;
        private float _flippingTimeSecs;
        /// <summary>
        /// Grows only while no flip runs, and is reset whenever a flip starts or ends.
        /// </summary>
        private float _timeSinceLastFlip;

        private bool _isFlippingInProgress;
        private bool _isFlippingNeeded;

        private string _newNumber;

        private Quaternion _startRotation;
        private Quaternion _endRotation;

        private bool _isCurrentFront = true;

        protected override void Awake()
        {
            base.Awake();

            _thisTransform = transform;

            SetEmptyNumber();
        }

        public void SetEmptyNumber()
        {
            FrontLabel.text = string.Empty;
            BackLabel.text = string.Empty;
        }

        /// <summary>
        /// Calls made during a flip overwrite any earlier pending number, so intermediate values
        /// are skipped.
        /// </summary>
        public void FlipNumber(string newNumber)
        {
            _newNumber = newNumber;
            _isFlippingNeeded = true;

            if (!_isFlippingInProgress)
            {
                FlipToNewNumber();
            }
        }

        /// <summary>
        /// Clamps the idle time into 0.2..0.9 s. For example, 0.5 s of idle time flips in 0.5 s,
        /// while a flip queued right as another ends sees 0 and uses 0.2 s.
        /// </summary>
        private void SetFlippingSpeed()
        {
            if (_timeSinceLastFlip > MaximumFlippingTimeSecs)
            {
                _flippingTimeSecs = MaximumFlippingTimeSecs;
            }
            else if (_timeSinceLastFlip < MinimumFlippingTimeSecs)
            {
                _flippingTimeSecs = MinimumFlippingTimeSecs;
            }
            else
            {
                _flippingTimeSecs = _timeSinceLastFlip;
            }
        }

        protected void Update()
        {
            if (_isFlippingInProgress)
            {
                var done = _flippingTimer/_flippingTimeSecs;
                var q = Quaternion.Lerp(_startRotation, _endRotation, done);
                _thisTransform.rotation = q;

                // Quaternion.Lerp clamps its factor, so an overshoot on the last frame still lands
                // exactly on the end rotation.
                if (done >= 1.0f)
                {
                    _isFlippingInProgress = false;
                    _flippingTimer = 0.0f;
                    _timeSinceLastFlip = 0;
                    _isCurrentFront = !_isCurrentFront;

                    if (_isFlippingNeeded)
                    {
                        FlipToNewNumber();
                    }
                }

                _flippingTimer += Time.deltaTime;
            }
            else
            {
                _timeSinceLastFlip += Time.deltaTime;
            }
        }

        /// <summary>
        /// A number already shown on the facing label is ignored and no flip starts; the pending
        /// flag is cleared either way.
        /// </summary>
        private void FlipToNewNumber()
        {
            _isFlippingNeeded = false;

            if (_isCurrentFront)
            {
                if (FrontLabel.text == _newNumber)
                {
                    return;
                }

                BackLabel.text = _newNumber;

                _startRotation = Quaternion.Euler(0f, 0f, 0f);
                _endRotation = Quaternion.Euler(180, 0f, 0f);
            }
            else
            {
                if (BackLabel.text == _newNumber)
                {
                    return;
                }

                FrontLabel.text = _newNumber;

                _startRotation = Quaternion.Euler(180f, 0f, 0f);
                _endRotation = Quaternion.Euler(360f, 0f, 0f);
            }

            SetFlippingSpeed();
            _timeSinceLastFlip = 0;

            _isFlippingInProgress = true;
        }
    }
}
