using cyreno.Unity.Infrastructure.Purchasing.Verification.Interfaces;

namespace cyreno.Unity.Infrastructure.Purchasing.Verification
{
    /// <summary>
    /// Verifies purchases with the game's server. A worker keeps one item and one retry counter,
    /// so each item gets a worker of its own and purchases in flight together do not mix.
    /// </summary>
    public class NetworkProductVerifier
    {
        private readonly VerificationObserverBase _observer;
        private readonly IVerificationRequestBuilder _requestBuilder;
        private readonly IVerificationResponseHandler _responseHandler;
        private readonly uint _retriesCount;
        private readonly bool _isSandbox;

        public NetworkProductVerifier(VerificationObserverBase observer, IVerificationRequestBuilder requestBuilder,
            IVerificationResponseHandler responseHandler, uint retriesCount, bool isSandbox)
        {
            _observer = observer;
            _requestBuilder = requestBuilder;
            _responseHandler = responseHandler;
            _retriesCount = retriesCount;
            _isSandbox = isSandbox;
        }

        /// <summary>
        /// Sends every item at once. The outcomes reach the observer later, in the order the
        /// replies arrive.
        /// </summary>
        public void VerifyAsync(VerificationItem[] items)
        {
            foreach (var item in items)
            {
                var worker = new VerifyWorker(_observer, _isSandbox, _retriesCount, _requestBuilder, _responseHandler);
                worker.Verify(item);
            }
        }
    }
}
