namespace cyreno.SlotsClub.Common.U3D.Routing
{
    /// <summary>
    /// Turns deep-link routes into game payloads. Nothing resolves it; it works through its
    /// subscriptions.
    /// </summary>
    public interface IGameRouter
    {
    }
}
