namespace cyreno.Unity.Infrastructure.Purchasing.Engines {
    /// <summary>
    /// A store behind the billing interface. Billing initializes it with the observer before the
    /// observer gets it as its interaction interface, so an OnBillingCreated sent from inside
    /// Initialize reaches an observer that cannot make requests yet.
    /// </summary>
    public interface IBillingEngine : IBillingInteractionInterface {
        /// <summary>
        /// Answered by OnBillingCreated, or by OnBillingNotSupported when the store cannot be
        /// used. May be called again with a new observer, which then receives every later answer.
        /// </summary>
        void Initialize(BillingObserverBase observer);
    }
}
