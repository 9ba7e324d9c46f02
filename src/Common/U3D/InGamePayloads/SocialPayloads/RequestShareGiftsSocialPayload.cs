using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    public class RequestShareGiftsSocialPayload : BaseInGamePayload
    {
        /// <summary>
        /// The gift type comes from SocialRequestType and is fixed once the payload is built.
        /// </summary>
        public RequestShareGiftsSocialPayload(SocialRequestType giftType)
        {
            GiftType = giftType;
        }

        public SocialRequestType GiftType { get; private set; }
    }
}
