/*
 * Serves as the base for objects that receive billing events. Every callback is virtual and by
 * default only writes a log line, so a subclass overrides just the events it needs. Billing
 * supplies the engine through SetBillingInteractionInterface after initializing it, and subclasses
 * reach that engine through the protected BillingInterface property.
 */
using System;
using System.Collections.Generic;

using cyreno.Unity.Infrastructure.Core;

namespace cyreno.Unity.Infrastructure.Purchasing {
    public abstract class BillingObserverBase : IBillingObserver {
        protected BillingObserverBase() {
            
        }

        /// <summary>
        /// Stays null until SetBillingInteractionInterface runs, which Billing does only after the
        /// engine's Initialize call. Any callback raised during Initialize sees null here.
        /// </summary>
        protected IBillingInteractionInterface BillingInterface { get; private set; }

        public virtual void OnBillingEngineIsNotInitialized() {
            Logger.Log("Billind::OnBillingEngineIsNotInitialized()");
        }

        /// <summary>
        /// The default logs only the event name, not the key argument.
        /// </summary>
        public virtual void OnPublicKeyInvalid(String key) {
            Logger.Log("Billind::OnPublicKeyInvalid()");
        }

        public virtual void OnBillingCreated() {
            Logger.Log("Billind::OnBillingCreated()");
        }

        public virtual void OnProductListReceived(IList<String> productsList) {
            Logger.Log("Billind::OnProductListReceived()");
        }

        public virtual void OnProductListReceivingFailed() {
            Logger.Log("Billind::OnProductListReceivingFailed()");
        }

        public virtual void OnProductLilstWasNotUpdated() {
            Logger.Log("Billind::OnProductLilstWasNotUpdated()");
        }

        public virtual void OnBillingNotSupported() {
            Logger.Log("Billind::OnBillingNotSupported()");
        }

        /// <summary>
        /// The default logs without the productId or receipt; overrides decide what to do with
        /// them.
        /// </summary>
        public virtual void OnPurchaseSucceded(String productId, String receipt) {
            Logger.Log("Billind::OnPurchaseSucceded()");
        }

        public virtual void OnPurchaseCanceled(String productId) {
            Logger.Log("Billind::OnPurchaseCanceled()");
        }

        public virtual void OnPurchaseRefunded(String productId) {
            Logger.Log("Billind::OnPurchaseRefunded()");
        }

        public virtual void OnPurchaseFailed(String productId) {
            Logger.Log("Billind::OnPurchaseFailed()");
        }

        public virtual void OnPurchaseConsumed(String productId) {
            Logger.Log("Billind::OnPurchaseConsumed()");
        }

        public virtual void OnPurchaseConsumeFailed(String productId) {
            Logger.Log("Billind::OnPurchaseConsumeFailed()");
        }

        public virtual void OnProductAlreadyOwned(String productId, String receipt) {
            Logger.Log("Billind::OnProductAlreadyOwned()");
        }

        public virtual void OnTransactionRestoredSuccess() {
            Logger.Log("Billind::OnTransactionRestored()");
        }

        public virtual void OnTransactionRestoreFailed() {
            Logger.Log("Billind::OniOSTransactionRestoreFailed()");
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as Billing, can call it. The private
        /// setter keeps subclasses from replacing the engine.
        /// </summary>
        internal void SetBillingInteractionInterface(IBillingInteractionInterface billingInterface) {
            BillingInterface = billingInterface;
        }
    }
}
