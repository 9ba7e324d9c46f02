/*
 * Session data for network setup: init parameters, the sandbox flag, the game server URL and A/B
 * test data.
 */
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.Data.Interfaces
{
    public interface IGlobalNetworkData : ISessionData
    {
        InitParamsObj InitParams { get; set; }

        bool IsSandbox { get; set; }

        string GameServerUrl { get; set; }

        AbTestsObj AbTestsObj { get; set; }
    }
}
