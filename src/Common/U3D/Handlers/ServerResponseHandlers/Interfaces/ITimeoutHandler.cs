namespace cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers.Interfaces
{
    /// <summary>
    /// Runs the timeouts requested through the messenger. Nothing resolves it; it works through its
    /// subscriptions.
    /// </summary>
    public interface ITimeoutHandler
    {
    }
}
