/*
 * Logger that also writes to file, sends to a server, and exposes its send trigger type.
 */
namespace BRIRENEX.Common.Logging
{
    public interface IRemoteFileLogger : ILogger, IFileLogger
    {
        FileSendTriggerType SendTrigger { get; }

        void SendToServer();
    }
}
