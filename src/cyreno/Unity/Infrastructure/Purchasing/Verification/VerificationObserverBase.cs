using cyreno.Unity.Infrastructure.Core;

namespace cyreno.Unity.Infrastructure.Purchasing.Verification
{
    /// <summary>
    /// Receives the outcome of each verification. Every item ends in exactly one call of
    /// OnPurchaseVerificationEnd or OnPurchaseVerificationError.
    /// </summary>
    public abstract class VerificationObserverBase
    {
        /// <summary>
        /// Asked after each failed request. By default a failed request is not retried.
        /// </summary>
        public virtual bool NeedRetry(string serverError)
        {
            return false;
        }

        /// <summary>
        /// Called after a retry was sent, with the retry's number and the allowed count.
        /// </summary>
        public virtual void OnRetry(uint currentRetry, uint retriesCount)
        {
            Logger.Log(string.Format("Verification::OnRetry({0} of {1})", currentRetry, retriesCount));
        }

        /// <summary>
        /// The server replied. The result is the response handler's judgement of the reply.
        /// </summary>
        public abstract void OnPurchaseVerificationEnd(string verificationResponse, VerificationResult result, VerificationItem item);

        public abstract void OnPurchaseVerificationError(string errorMessage, VerificationError errorType);
    }
}
