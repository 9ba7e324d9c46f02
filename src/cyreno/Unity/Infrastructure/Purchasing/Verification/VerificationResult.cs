namespace cyreno.Unity.Infrastructure.Purchasing.Verification
{
    /// <summary>
    /// How the response handler judged a verification reply. Failed is 0, so an unset value is
    /// never a success.
    /// </summary>
    public enum VerificationResult
    {
        Failed,
        Success,
    }
}
