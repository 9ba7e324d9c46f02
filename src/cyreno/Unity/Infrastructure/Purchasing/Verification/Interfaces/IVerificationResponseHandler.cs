namespace cyreno.Unity.Infrastructure.Purchasing.Verification.Interfaces
{
    /// <summary>
    /// Judges a non-empty verification reply.
    /// </summary>
    public interface IVerificationResponseHandler
    {
        VerificationResult Handle(string verificationResponse);
    }
}
