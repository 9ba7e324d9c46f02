/*
 * Wraps a PurchasePackagesObj for passing along; it is set once in the constructor, and its
 * private setter blocks outside changes.
 */
namespace Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects
{
    public class ProductListUpdatedPayload
    {
        public ProductListUpdatedPayload(PurchasePackagesObj purchasePackages)
        {
            PurchasePackages = purchasePackages;
        }

        public PurchasePackagesObj PurchasePackages { get; private set; }
    }
}
