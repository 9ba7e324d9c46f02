using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads
{
    /// <summary>
    /// Asks the billing manager to buy one product from the store, by its market id.
    /// </summary>
    public class PurchaseRequestPayload : BaseInGamePayload
    {
        public PurchaseRequestPayload(string productId)
        {
            ProductId = productId;
        }

        public string ProductId { get; private set; }
    }
}
