// Stand-in for the game's server: the real one is not on these machines.
using System;

namespace GameServer
{
    /// <summary>
    /// A store purchase the server has verified: it gets a transaction id on verification and is
    /// credited once, by ConsumeMobilePurchase (or CollectPurchase).
    /// </summary>
    public sealed class PurchaseRecord
    {
        public string TransactionId { get; set; }

        public string Receipt { get; set; }

        public string ProductId { get; set; }

        public string UserId { get; set; }

        public long Coins { get; set; }

        public bool Consumed { get; set; }

        public DateTime VerifiedAt { get; set; }
    }
}
