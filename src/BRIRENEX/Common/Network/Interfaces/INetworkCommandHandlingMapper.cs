namespace BRIRENEX.Common.Network.Interfaces
{
    /// <summary>
    /// Finds the handler of a reply by its command.
    /// </summary>
    public interface INetworkCommandHandlingMapper
    {
        bool CanHandle(string command);

        void Handle(string command, string rawNetworkResponse, string error);
    }
}
