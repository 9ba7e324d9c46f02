/*
 * Verifies one purchase item at a time. It builds a request with the injected builder, waits for
 * the reply through a promise, and routes the outcome to the observer. When the observer judges an
 * error retryable, the same item is sent again until the retry budget runs out. Other errors,
 * empty bodies and successful bodies all reset the retry counter. Successful bodies go through the
 * response handler, and the result is reported together with the raw text and the item. Because
 * the item is kept in one field, calling Verify again replaces the item that later retries and
 * callbacks use.
 */
using cyreno.Unity.Infrastructure.Common.PromisePattern;
using cyreno.Unity.Infrastructure.Purchasing.Verification.Interfaces;
using UnityEngine;

namespace cyreno.Unity.Infrastructure.Purchasing.Verification
{
    internal class VerifyWorker
    {
        private readonly VerificationObserverBase _observer;
        private readonly bool _isSandbox;
        /// <summary>
        /// Used both to rebuild the request on a retry and as the item passed to
        /// OnPurchaseVerificationEnd.
        /// </summary>
        private VerificationItem _lastVerificationItem;
        private readonly IVerificationRequestBuilder _requestBuilder;
        private readonly IVerificationResponseHandler _responseHandler;
        private readonly uint _retriesCount;
        /// <summary>
        /// Counts the re-sends made for the current item and is set back to 0 on any final outcome.
        /// </summary>
        private uint _currentRetryCount;

        public VerifyWorker(VerificationObserverBase observer, bool isSandbox, uint retriesCount, IVerificationRequestBuilder builder,
            IVerificationResponseHandler responseHandler)
        {
            _observer = observer;
            _isSandbox = isSandbox;
            _retriesCount = retriesCount;
            _requestBuilder = builder;
            _responseHandler = responseHandler;
        }

        public void Verify(VerificationItem item)
        {
            _lastVerificationItem = item;

            SendVerificationData();
        }

        private void SendVerificationData()
        {
            WWW request = _requestBuilder.Build(_lastVerificationItem, _isSandbox);
            // The reply's text and error are forwarded together, and the error is checked first.
            Promise.AsPromise(request)
                .Then(www => OnVerificationResponse(www.text, www.error));
        }

        private void OnVerificationResponse(string response, string error)
        {
            Debug.Log (string.Format ("VerifyWorker::OnVerificationResponse(). Response: {0}, error: {1}", response, error));
            // A non-empty error takes precedence, so any response text that comes with it is
            // ignored.
            if (!string.IsNullOrEmpty(error))
            {
                if (_observer.NeedRetry(error))
                {
                    ReSendVerificationData();
                    // This runs after the re-send has been issued. When retries have just ended,
                    // it still runs, with the counter already reset to 0.
                    _observer.OnRetry(_currentRetryCount, _retriesCount);
                }
                else
                {
                    ResetResendCounters();
                    _observer.OnPurchaseVerificationError(error, VerificationError.ServerRespondWithError);
                }
            }
            else
            {
                ResetResendCounters();
                // An empty body with no error counts as a failure, not a result.
                if (string.IsNullOrEmpty(response))
                {
                    Debug.Log (string.Format ("VerifyWorker:: Verification response is empty: {0}, error: {1}", response, error));
                    _observer.OnPurchaseVerificationError("Verification response is empty", VerificationError.ResponseIsEmpty);    
                }
                else
                {
                    HandleVerificationResponse(response);
                }
                
            }
        }

        private void ReSendVerificationData()
        {
            // The post-increment compares the old value. With _retriesCount 2, errors one and two
            // re-send and raise the count to 1 and then 2. The third error fails the 2 < 2 check
            // and ends the retries. With a budget of 0, the first retryable error ends them at
            // once.
            if (_currentRetryCount++ < _retriesCount)
            {
                Verify(_lastVerificationItem);
            }
            else
            {
                _observer.OnPurchaseVerificationError("Retries has ended", VerificationError.RetriesEnded);
                ResetResendCounters();
            }
        }

        private void ResetResendCounters()
        {
            _currentRetryCount = 0;
        }

        private void HandleVerificationResponse(string response)
        {
            // The handler's result is reported alongside the unparsed response and the item it
            // belongs to.
            var result = _responseHandler.Handle(response);
            _observer.OnPurchaseVerificationEnd(response, result, _lastVerificationItem);
        }
    }
}
