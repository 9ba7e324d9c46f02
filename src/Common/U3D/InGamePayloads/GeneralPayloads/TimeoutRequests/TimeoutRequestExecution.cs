using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads.TimeoutRequests
{
    /// <summary>
    /// Wraps the original request, so its TimeoutId and Params travel along with it.
    /// </summary>
    public class TimeoutRequestExecution : BaseInGamePayload
    {
        public TimeoutRequestExecution(TimeoutRequest timeoutRequest)
        {
            TimeoutRequest = timeoutRequest;
        }

        public TimeoutRequest TimeoutRequest { get; private set; }
    }
}
