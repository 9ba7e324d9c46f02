using System;
using System.Collections.Generic;

namespace cyreno.Unity.Infrastructure.Purchasing {
    /// <summary>
    /// What a billing engine reports back. Every call answers an earlier request to the engine,
    /// except OnBillingNotSupported and OnPublicKeyInvalid, which the store may send at any time.
    /// </summary>
    public interface IBillingObserver {
        void OnBillingEngineIsNotInitialized();

        void OnPublicKeyInvalid(String key);

        void OnBillingCreated();

        void OnProductListReceived(IList<String> productsList);

        void OnProductListReceivingFailed();

        void OnProductLilstWasNotUpdated();

        void OnBillingNotSupported();

        void OnPurchaseSucceded(String productId, String receipt);

        void OnPurchaseCanceled(String productId);

        void OnPurchaseRefunded(String productId);

        void OnPurchaseFailed(String productId);

        void OnPurchaseConsumed(String productId);

        void OnPurchaseConsumeFailed(String productId);

        void OnProductAlreadyOwned(String productId, String receipt);

        void OnTransactionRestoredSuccess();

        void OnTransactionRestoreFailed();
    }
}
