/*
 * Carries the state of one purchase attempt with its product id and an optional transaction id and
 * error. Receipt, price, store and extra-info fields are filled only through setters. ToString
 * prints just the four constructor values, one per line.
 */
using System.Text;

namespace Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects
{
    public class PurchaseProgressPayload
    {
        /// <summary>
        /// transactionId and error default to null, so a payload for a state with neither needs
        /// only the first two arguments.
        /// </summary>
        public PurchaseProgressPayload(PurchaseProgressState purchaseProgressState, string productId, string transactionId = null, string error = null)
        {
            ProductId = productId;
            TransactionId = transactionId;
            PurchaseProgressState = purchaseProgressState;
            Error = error;
        }

        public string ProductId { get; set; }
        public string TransactionId { get; set; }
        public PurchaseProgressState PurchaseProgressState { get; set; }
        public string Error { get; set; }
        public string Receipt { get; set; }
        public string Price { get; set; }
        public string Store { get; set; }
        public string ExtraInfo { get; set;}

        public override string ToString()
        {
            var s = new StringBuilder();
            s.AppendLine("ProductId = " + ProductId);
            s.AppendLine("TransactionId = " + TransactionId);
            s.AppendLine("PurchaseProgressState = " + PurchaseProgressState);
            s.AppendLine("Error = " + Error);

            return s.ToString();
        }
    }
}
