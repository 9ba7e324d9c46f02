using System;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Gestures
{
    /// <summary>
    /// Runs a method when a touch that began on this object's collider moves at least
    /// MinSwipeDistance (a share of the screen height) before it is released, within
    /// MaxSwipeTime seconds. A touch that does not move is not a swipe, so a click command on
    /// the same object still gets its clicks. Disabling the component ignores swipes.
    /// </summary>
    public class SwipeRecognizer : MonoBehaviorBase
    {
        public float MinSwipeDistance = 0.05f;
        public float MaxSwipeTime = 1f;

        private Action _onSwipe;
        private Vector3 _startPosition;
        private float _startTime;
        private bool _isTracking;

        public void Init(Action onSwipe)
        {
            _onSwipe = onSwipe;
        }

        #region Unity messages

        /// <summary>
        /// Sent by the input camera on the press and on the release of a touch on this object.
        /// </summary>
        private void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                _isTracking = enabled;
                _startPosition = Input.mousePosition;
                _startTime = Time.time;
                return;
            }

            if (!_isTracking || !enabled)
            {
                return;
            }

            _isTracking = false;

            float distance = (Input.mousePosition - _startPosition).magnitude;
            bool isSwipe = distance >= MinSwipeDistance * Screen.height && Time.time - _startTime <= MaxSwipeTime;
            if (isSwipe && _onSwipe != null)
            {
                _onSwipe();
            }
        }

        #endregion
    }
}
