namespace cyreno.Unity.Infrastructure.Purchasing.Verification
{
    /// <summary>
    /// One purchase to verify: the store's product id and the receipt the store gave for it.
    /// </summary>
    public class VerificationItem
    {
        public VerificationItem(string productId, string receipt)
        {
            ProductId = productId;
            Receipt = receipt;
        }

        public string ProductId { get; private set; }

        public string Receipt { get; private set; }
    }
}
