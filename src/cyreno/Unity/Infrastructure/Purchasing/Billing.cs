/*
 * Builds the single billing facade for the app. Create makes one instance, which fixes the
 * platform, obtains the matching engine, initializes the engine with the given observer, and then
 * hands the engine back to the observer so the observer can call into it. PurchaseProduct and
 * ConsumeProduct forward straight to that engine.
 */
#region

using System;

using cyreno.Unity.Infrastructure.Purchasing.Engines;
using cyreno.Unity.Infrastructure.Purchasing.Engines.Android;

#endregion

namespace cyreno.Unity.Infrastructure.Purchasing {
  public class Billing {
    private static Billing _defaultInstance;

    private readonly IBillingEngine _billingEngine;
    private BillingPlatform _currentBillingPlatform;

    private Billing(BillingObserverBase observer) {
      if (observer == null) {
        throw new InvalidOperationException("Billing observer has to be provided");
      }

      SetUpBillingPlatform();
      _billingEngine = ProvideBillingEngine();
      InitializeBillingEngine(_billingEngine, observer);
    }

    /// <summary>
    /// The engine is initialized before it is given to the observer, so the observer's
    /// BillingInterface is set only after the engine already holds the observer.
    /// </summary>
    private void InitializeBillingEngine(IBillingEngine engine, BillingObserverBase observer) {
      engine.Initialize(observer);
      observer.SetBillingInteractionInterface(engine);
    }

    private void SetUpBillingPlatform() {
      // The platform is fixed to Android here, so ProvideBillingEngine returns an
      // AndroidBillingEngine.
      _currentBillingPlatform = BillingPlatform.Android;
    }

    private IBillingEngine ProvideBillingEngine() {
      IBillingEngine billingEngine = null;

      switch (_currentBillingPlatform) {
        case BillingPlatform.Fake:
          break;
        case BillingPlatform.Android:
          billingEngine = new AndroidBillingEngine();
          break;
        case BillingPlatform.iOS:
          break;
      }

      return billingEngine;
    }

    public static void Create(BillingObserverBase observer) {
      if (observer == null) {
        throw new InvalidOperationException("You have to provide instance of billing observer");
      }

      // A second Create call throws instead of replacing the first instance.
      if (_defaultInstance == null) {
        _defaultInstance = new Billing(observer);
      }
      else {
        throw new InvalidOperationException("Attempt to create instance of singletonned Billing");
      }
    }

    public void PurchaseProduct(String productId) {
      _billingEngine.PurchaseProduct(productId);
    }

    public void ConsumeProduct(string productId, string purchaseBillingResponse) {
      _billingEngine.ConsumeProduct(productId, purchaseBillingResponse);
    }
  }
}
