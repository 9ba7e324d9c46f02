namespace BRIRENEX.Common.Network.Interfaces
{
    /// <summary>
    /// Gives the full URL each command is sent to.
    /// </summary>
    public interface IServletAddressProvider
    {
        string GetServletByCommand(string command);

        /// <summary>
        /// Sets the game server that servlet paths are appended to: the scheme and host, with no
        /// trailing "/".
        /// </summary>
        void SetGameServerAddress(string address);
    }
}
