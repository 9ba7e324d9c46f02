using System;
using System.Collections.Generic;

namespace cyreno.Unity.Infrastructure.Purchasing {
    /// <summary>
    /// The requests an observer may make of the engine once it is attached. None of them returns
    /// a result: each answer arrives later through the observer's callbacks.
    /// </summary>
    public interface IBillingInteractionInterface {
        /// <summary>
        /// Answered by OnProductListReceived or OnProductListReceivingFailed.
        /// </summary>
        void UpdateProductList(IList<String> products);

        /// <summary>
        /// Answered by OnPurchaseSucceded, OnPurchaseCanceled, OnPurchaseFailed,
        /// OnPurchaseRefunded or OnProductAlreadyOwned.
        /// </summary>
        void PurchaseProduct(String productId);

        /// <summary>
        /// Answered by OnPurchaseConsumed or OnPurchaseConsumeFailed.
        /// </summary>
        void ConsumeProduct(String productId, String purchaseBillingResponse);
    }
}
