using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using BRIRENEX.Common.Serialization;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DeepLinkPayloads
{
    /// <summary>
    /// Asks for the coupon named by a gift-coupon deep link to be checked with the server.
    /// </summary>
    public class CheckForCouponPayload : BaseInGamePayload
    {
        public CouponLinkData CouponLinkData { get; private set; }

        /// <summary>
        /// args is the link's JSON data. Empty args leave CouponLinkData null.
        /// </summary>
        public override BaseInGamePayload Init(string args)
        {
            CouponLinkData = JsonSerializer.CreateDataObj<CouponLinkData>(args);
            return this;
        }
    }
}
