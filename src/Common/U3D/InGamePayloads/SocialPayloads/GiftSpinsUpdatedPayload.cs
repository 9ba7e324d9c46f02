using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    public class GiftSpinsUpdatedPayload : BaseInGamePayload
    {
        /// <summary>
        /// Carries the gift spin count; no range check is applied.
        /// </summary>
        public GiftSpinsUpdatedPayload(int giftSpinsCount)
        {
            GiftSpinsCount = giftSpinsCount;
        }

        public int GiftSpinsCount { get; private set; }
    }
}
