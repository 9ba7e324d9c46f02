using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    public class UpdateLastInvitedFriendsPayload : BaseInGamePayload
    {
        /// <summary>
        /// Stores the recipient list by reference; null is not rejected.
        /// </summary>
        public UpdateLastInvitedFriendsPayload(IList<string> recipients)
        {
            Recipients = recipients;
        }

        public IList<string> Recipients { get; private set; }
    }
}
