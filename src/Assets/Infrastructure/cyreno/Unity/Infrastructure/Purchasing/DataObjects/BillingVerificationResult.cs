/*
 * Holds the outcome of a billing verification as three strings, Status, TransactionId and Message,
 * each filled from the JSON key named in its JsonDataMember attribute.
 */
using BRIRENEX.Common.Serialization.Json;

namespace Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects {
    [JsonDataContract]
    public class BillingVerificationResult {
        public BillingVerificationResult() {}

        [JsonDataMember(Name = "Status")]
        public string Status { get; set; }

        [JsonDataMember(Name = "TransactionId")]
        public string TransactionId { get; set; }

        [JsonDataMember(Name = "Message")]
        public string Message { get; set; }
    }
}
