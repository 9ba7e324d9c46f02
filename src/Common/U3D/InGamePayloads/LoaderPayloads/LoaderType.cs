/*
 * Loader kinds; All comes first, so it is the default value 0.
 */
namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads
{
    public enum LoaderType
    {
        All,
        Particle,
        ProgressBar,
        Spinner,
        Boxes
    }
}
