using UnityEngine;

namespace BRIRENEX.Common.Tasks.Timeout
{
    /// <summary>
    /// Counts game time for one TimeoutDelegatePayload and calls its callback when the delay is
    /// up. The task removes itself after the call (unless repeating) or once the payload is
    /// disposed.
    /// </summary>
    public class TimeoutDelegateTask : MonoBehaviour
    {
        private TimeoutDelegatePayload _timeoutPayload;
        private float _elapsedSecs;

        public void Initialize(TimeoutDelegatePayload timeoutPayload)
        {
            _timeoutPayload = timeoutPayload;
            _elapsedSecs = 0f;
        }

        private void Update()
        {
            if (_timeoutPayload == null || _timeoutPayload.IsDisposed)
            {
                Destroy(this);
                return;
            }

            _elapsedSecs += Time.deltaTime;
            var delaySecs = (float)_timeoutPayload.Delay.TotalSeconds;
            if (_elapsedSecs < delaySecs)
            {
                return;
            }

            var timeoutPayload = _timeoutPayload;
            if (timeoutPayload.IsRepeating)
            {
                _elapsedSecs -= delaySecs;
            }
            else
            {
                _timeoutPayload = null;
                Destroy(this);
            }

            timeoutPayload.Callback();
        }
    }
}
