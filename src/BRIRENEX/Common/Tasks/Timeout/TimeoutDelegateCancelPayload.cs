namespace BRIRENEX.Common.Tasks.Timeout
{
    /// <summary>
    /// Published on the messenger to cancel a pending TimeoutDelegatePayload.
    /// </summary>
    public class TimeoutDelegateCancelPayload
    {
        public TimeoutDelegateCancelPayload(TimeoutDelegatePayload timeoutPayload)
        {
            TimeoutPayload = timeoutPayload;
        }

        public TimeoutDelegatePayload TimeoutPayload { get; private set; }
    }
}
