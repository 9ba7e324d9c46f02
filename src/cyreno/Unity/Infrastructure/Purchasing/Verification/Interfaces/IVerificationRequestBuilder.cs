using UnityEngine;

namespace cyreno.Unity.Infrastructure.Purchasing.Verification.Interfaces
{
    /// <summary>
    /// Makes the verification request for one item. The request is already sent when it is
    /// returned; the verifier only waits for it.
    /// </summary>
    public interface IVerificationRequestBuilder
    {
        WWW Build(VerificationItem item, bool isSandbox);
    }
}
