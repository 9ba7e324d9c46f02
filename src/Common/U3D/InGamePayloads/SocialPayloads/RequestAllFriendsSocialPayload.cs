using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    public class RequestAllFriendsSocialPayload : BaseInGamePayload
    {
        /// <summary>
        /// An explicit empty constructor; the payload carries no data.
        /// </summary>
        public RequestAllFriendsSocialPayload() { }
    }
}
