using cyreno.SlotsClub.Common.U3D.CommonBase;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DeepLinkPayloads
{
    /// <summary>
    /// The data part of a gift-coupon deep link, e.g. {"couponId":"A1B2"}.
    /// </summary>
    [JsonDataContract]
    public class CouponLinkData : BaseDataObj
    {
        [JsonDataMember(Name = "couponId")]
        public string CouponId { get; set; }
    }
}
