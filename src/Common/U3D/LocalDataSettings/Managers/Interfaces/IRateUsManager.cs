using cyreno.SlotsClub.Common.U3D.Data.Interfaces;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces
{
    /// <summary>
    /// Decides when the rate-us dialog is offered. Its only public member is the session Reset,
    /// used on logout; the checks arrive as payloads.
    /// </summary>
    public interface IRateUsManager : ISessionData
    {
    }
}
