using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    public class UserPictureUpdatedPayload : BaseInGamePayload
    {
        /// <summary>
        /// Holds the texture reference only; the payload does not copy it.
        /// </summary>
        public UserPictureUpdatedPayload(Texture2D userPicture)
        {
            UserPicture = userPicture;
        }

        public Texture2D UserPicture { get; private set; }
    }
}
