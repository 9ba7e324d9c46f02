using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads
{
    /// <summary>
    /// Starts the store engine once the player's machines are known after login. Carries no data.
    /// </summary>
    public class InitBillingEnginePayload : BaseInGamePayload
    {
    }
}
