namespace cyreno.SlotsClub.Common.U3D.Handlers
{
    /// <summary>
    /// Handles the payloads that deep links produce. Nothing resolves it; it works through its
    /// subscriptions.
    /// </summary>
    public interface IDeepLinkHandler
    {
    }
}
