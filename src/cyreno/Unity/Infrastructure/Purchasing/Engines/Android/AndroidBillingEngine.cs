using System;
using System.Collections.Generic;
using System.Linq;

using AndroidBilling;
using UnityEngine;

namespace cyreno.Unity.Infrastructure.Purchasing.Engines.Android {
    /// <summary>
    /// Google Play through the Android billing plug-in. Every request goes to the plug-in and
    /// returns at once; the plug-in answers later with messages to an AndroidBillingBehaviour on
    /// an object of its own, which hands them to the observer.
    /// </summary>
    public class AndroidBillingEngine : IBillingEngine {
        /// <summary>
        /// The plug-in finds the receiver of its messages by this name.
        /// </summary>
        private const String CallbackObjectName = "AndroidBillingCallbacks";

        private BillingObserverBase _billingObserver;
        private AndroidBillingBehaviour _billingBehaviour;

        public AndroidBillingEngine() {
        }

        /// <summary>
        /// OnBillingCreated comes when the plug-in reports its connection, on a later frame. A
        /// second call hands every later answer to the new observer.
        /// </summary>
        public void Initialize(BillingObserverBase observer) {
            _billingObserver = observer;
            var billingBehaviour = EnsureBillingBehaviour();
            billingBehaviour.SetBillingObserver(observer);

            BillingPlugin.Init(billingBehaviour.gameObject.name);
        }

        public void UpdateProductList(IList<String> products) {
            EnsureBillingBehaviour();
            BillingPlugin.RequestProducts(products.ToArray());
        }

        public void PurchaseProduct(String productId) {
            EnsureBillingBehaviour();
            BillingPlugin.Purchase(productId);
        }

        /// <summary>
        /// purchaseBillingResponse is what the purchase answer gave as its receipt.
        /// </summary>
        public void ConsumeProduct(String productId, String purchaseBillingResponse) {
            EnsureBillingBehaviour();
            BillingPlugin.Consume(productId, purchaseBillingResponse);
        }

        /// <summary>
        /// The receiver is made on first use. It survives scene loads; if it is destroyed all the
        /// same, a new one is made for the same observer before the next request, so the answer
        /// still finds it.
        /// </summary>
        private AndroidBillingBehaviour EnsureBillingBehaviour() {
            if (_billingBehaviour == null) {
                var callbackObject = new GameObject(CallbackObjectName);
                _billingBehaviour = callbackObject.AddComponent<AndroidBillingBehaviour>();
                _billingBehaviour.SetBillingObserver(_billingObserver);
            }

            return _billingBehaviour;
        }
    }
}
