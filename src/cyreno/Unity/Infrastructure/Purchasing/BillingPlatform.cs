namespace cyreno.Unity.Infrastructure.Purchasing {
  /// <summary>
  /// The store a build sells through. Fake is the in-process engine with no store behind it.
  /// </summary>
  public enum BillingPlatform {
    Fake,
    Android,
    iOS,
    Amazon,
    WP,
    WindowsApp
  }
}
