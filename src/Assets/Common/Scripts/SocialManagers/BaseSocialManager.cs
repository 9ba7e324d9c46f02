/*
 * Abstract base for ISocialManager implementations: subclasses must supply login, logout and the
 * access token, while the picture, friends and sharing calls do nothing unless overridden.
 */
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;

using BRIRENEX.Common.Core;

namespace cyreno.SlotsClub.Assets.Common.Scripts.SocialManagers
{
    public abstract class BaseSocialManager : ISocialManager
    {
        public string UserId { get; set; }

        public abstract void Login();
        public abstract void Logout();

        public abstract string GetAccessToken();

        public virtual void GetUserPictureUrl(int height, int width)
        {
            
        }

        public virtual void GetAllFriends()
        {
            
        }

        public virtual void ShareUserActivity(ShareActionData shareActionData)
        {
        }

        /// <summary>
        /// Reports false unless a subclass overrides it.
        /// </summary>
        public virtual bool IsSocialFeatureAvailable()
        {
            return false;
        }
    }
}
