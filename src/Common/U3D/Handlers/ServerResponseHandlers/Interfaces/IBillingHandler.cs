/*
 * Exposes a single settable flag, IsCheckStatusOnce, for billing response handling.
 */
using cyreno.Unity.Infrastructure.Common.PromisePattern;

namespace cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers.Interfaces
{
    public interface IBillingHandler
    {
        bool IsCheckStatusOnce { get; set; }        
    }
}
