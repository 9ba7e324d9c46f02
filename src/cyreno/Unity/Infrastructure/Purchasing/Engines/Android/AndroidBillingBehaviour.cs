/*
 * Receives Android billing callbacks on a Unity object and turns them into calls on the observer.
 * Each public callback first returns silently if no observer has been set, so events that arrive
 * before SetBillingObserver are dropped. Responses carrying JSON go through BillingResponseHelper
 * to pull out the product id and receipt, while the other callbacks pass their string straight on.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using cyreno.Unity.Infrastructure;
using cyreno.Unity.Infrastructure.Purchasing;
using cyreno.Unity.Infrastructure.Purchasing.Engines;

namespace cyreno.Unity.Infrastructure.Purchasing.Engines.Android {
    [AddComponentMenu("")]
    public class AndroidBillingBehaviour : MonoBehaviour {
        private BillingObserverBase _billingObserver;

        private bool _initialized;
        public bool IsInitialized {
            get { return _initialized; }
        }

        public void Awake() {
            // Keeps the object alive across scene loads, so callbacks still find it after a scene
            // change.
            DontDestroyOnLoad(this);
        }

        public void SetBillingObserver(BillingObserverBase observer) {
            _billingObserver = observer;
        }

        public void onBillingInitSuccess(String param) {
            if (_billingObserver == null) return;
            // IsInitialized becomes true only here, and only when an observer is set; the param
            // text is not read.
            _initialized = true;
            _billingObserver.OnBillingCreated();
        }

        public void onProductListReceived(String json) {
            if (_billingObserver == null) return;
            // The observer receives a new empty list whatever the json text holds.
            _billingObserver.OnProductListReceived(new List<String>());
        }

        public void onBillingNotSupported() {
            if (_billingObserver == null) return;
            _billingObserver.OnBillingNotSupported();
        }

        public void onPurchaseSucceeded(String jsonBillingResponse) {
            if (_billingObserver == null) return;
            // Both fields are read from the same raw response, each with its own parse. A bad
            // response gives empty strings, not an exception.
            var productId = BillingResponseHelper.AndroidExtractProductId(jsonBillingResponse);
            
            var receipt = BillingResponseHelper.AndroidExtractReceipt(jsonBillingResponse);
            _billingObserver.OnPurchaseSucceded(productId, receipt);
        }

        public void onPurchaseCancelled(String productId) {
            if (_billingObserver == null) return;
            _billingObserver.OnPurchaseCanceled(productId);
        }

        public void onPurchaseRefunded(String productId) {
            if (_billingObserver == null) return;
            _billingObserver.OnPurchaseRefunded(productId);
        }

        public void onPurchaseFailed(String productId) {
            if (_billingObserver == null) return;
            _billingObserver.OnPurchaseFailed(productId);
        }

        public void onPurchaseItemAlreadyOwned(String billingResponse) {
            if (_billingObserver == null) return;

            // Null or empty input still notifies the observer, with an empty product id and
            // receipt, and skips the helper and its error log.
            if (String.IsNullOrEmpty(billingResponse)) {
                _billingObserver.OnProductAlreadyOwned(String.Empty, String.Empty);
                return;
            }

            var productId = BillingResponseHelper.AndroidExtractProductId(billingResponse);
            var receipt = BillingResponseHelper.AndroidExtractReceipt(billingResponse);
            _billingObserver.OnProductAlreadyOwned(productId, receipt);
        }

        public void onTransactionsRestored(String successString) {
            if (_billingObserver == null) return;

            // For example, "True" or " true " reports success, while "1", "yes" or null reports
            // failure.
            var isSuccess = BillingResponseHelper.AndrpodExtractIsTransactionRestored(successString);
            if (isSuccess) {
                _billingObserver.OnTransactionRestoredSuccess();
            } else {
                _billingObserver.OnTransactionRestoreFailed();
            }
        }

        public void onInvalidPublicKey(string publicKey) {
            if (_billingObserver == null) return;
            _billingObserver.OnPublicKeyInvalid(publicKey);
        }

        public void onPurchaseConsumedSuccessful(string productId) {
            if (_billingObserver == null) return;
            _billingObserver.OnPurchaseConsumed(productId);
        }

        public void onPurchaseConsumedFailed(string productId) {
            if (_billingObserver == null) return;
            _billingObserver.OnPurchaseConsumeFailed(productId);
        }
    }
}
