/*
 * Declares a single FinalizeSession operation.
 */
namespace cyreno.SlotsClub.Common.U3D.Social.Facebook
{
    public interface IFacebookSessionFinalizer
    {
        void FinalizeSession();
    }
}
