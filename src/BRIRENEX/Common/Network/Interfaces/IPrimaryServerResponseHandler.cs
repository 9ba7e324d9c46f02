namespace BRIRENEX.Common.Network.Interfaces
{
    /// <summary>
    /// Takes the replies of requests sent without a response method of their own.
    /// </summary>
    public interface IPrimaryServerResponseHandler
    {
        void HandleServerResponse(string responseCmd, string response, string error);
    }
}
