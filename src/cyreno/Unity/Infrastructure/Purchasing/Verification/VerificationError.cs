namespace cyreno.Unity.Infrastructure.Purchasing.Verification
{
    /// <summary>
    /// Why a verification ended without a reply to judge.
    /// </summary>
    public enum VerificationError
    {
        /// <summary>
        /// The request failed and the observer did not want it retried.
        /// </summary>
        ServerRespondWithError,
        /// <summary>
        /// The request succeeded with an empty body.
        /// </summary>
        ResponseIsEmpty,
        /// <summary>
        /// Every allowed retry failed as well.
        /// </summary>
        RetriesEnded,
    }
}
