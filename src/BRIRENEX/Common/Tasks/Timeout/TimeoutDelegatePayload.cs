using System;

namespace BRIRENEX.Common.Tasks.Timeout
{
    /// <summary>
    /// Published on the messenger to have Callback called once Delay has passed (and again every
    /// Delay when repeating). Dispose, or publishing a TimeoutDelegateCancelPayload for it,
    /// cancels the calls still to come.
    /// </summary>
    public class TimeoutDelegatePayload : IDisposable
    {
        public TimeoutDelegatePayload(Action callback, TimeSpan delay, bool isRepeating = false)
        {
            Callback = callback;
            Delay = delay;
            IsRepeating = isRepeating;
        }

        public Action Callback { get; private set; }

        public TimeSpan Delay { get; private set; }

        public bool IsRepeating { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
