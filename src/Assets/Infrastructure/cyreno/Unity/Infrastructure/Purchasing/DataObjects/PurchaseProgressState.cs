namespace Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects
{
    /// <summary>
    /// Where a purchase stands, as reported by PurchaseProgressPayload: cancelled by the player,
    /// failed in the store, failed or refused in receipt verification, or consumed (credited) on
    /// the server, with or without success.
    /// </summary>
    public enum PurchaseProgressState
    {
        PurchaseCanceled,
        PurchaseError,
        VerificationError,
        VerificationFailed,
        PurchaseConsumeError,
        PurchaseConsumeSuccess
    }
}
