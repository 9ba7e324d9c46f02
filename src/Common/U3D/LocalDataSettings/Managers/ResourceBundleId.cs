/*
 * Fixed bundle ids: Lobby is 0, the other named bundles are negative, and Default is -100.
 */
namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers
{
    public enum ResourceBundleId
    {
        Default=-100,
        Tools=-4,
        Sales=-3,
        Login=-2,
        Dialogs=-1,
        Lobby=0
    }
}
