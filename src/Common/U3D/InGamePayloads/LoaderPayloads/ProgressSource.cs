/*
 * Names where loader progress comes from: bundle, transition or login.
 */
namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads
{
    public enum ProgressSource
    {
        Bundle,
        Transition,
        Login
    }
}
