/*
 * Exposes relogin and guest sync flags, the profile picture texture and an ISocialManager.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces
{
    public interface IAccountManager
    {
        bool IsReloginToFacebook { get; set; }
        bool IsGuestSyncInProgress { get; set; }
        Texture2D UserProfilePicture { get; }
        ISocialManager SocialManager { get; }
    }
}
