using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads
{
    /// <summary>
    /// Asks the billing manager to open the buy dialog. Carries no data; what opened it is set
    /// on the metrics beforehand.
    /// </summary>
    public class BuyButtonPayload : BaseInGamePayload
    {
    }
}
