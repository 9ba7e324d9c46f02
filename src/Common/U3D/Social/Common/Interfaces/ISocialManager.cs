/*
 * Social network operations: login, logout, access token, picture and friends requests, activity
 * sharing, and a check for whether social features are available.
 */
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;

namespace cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces
{
    public interface ISocialManager
    {
        string UserId { get; set; }

        /// <summary>
        /// Takes height before width, the reverse of IResolutionHelper's width, height order. It
        /// returns void, so the URL is not returned from this call.
        /// </summary>
        void GetUserPictureUrl(int height, int width);
        void Login();
        void Logout();
        string GetAccessToken();
        void GetAllFriends();
        void ShareUserActivity(ShareActionData shareActionData);
        bool IsSocialFeatureAvailable();
    }
}
