/*
 * Base for response handlers. Subscribe is an empty hook for subclasses to override, and
 * IsNetworkEventValid accepts an event only when it exists, has a response and carries no error.
 */
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using BRIRENEX.Common.Messaging;

namespace cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers.Base
{
    public class BaseResponseHandler : IMessengerConsumer
    {
        public virtual void Subscribe()
        {
            
        }

        protected bool IsNetworkEventValid(NetworkEventPayload networkEvent)
        {
            if (networkEvent == null || networkEvent.Response == null || networkEvent.Error != null)
            {
                return false;
            }

            return true;
        }
    }
}
