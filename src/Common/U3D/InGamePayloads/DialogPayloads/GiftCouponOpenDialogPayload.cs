/*
 * Requests the GiftCoupon prefab and carries the PromotionData it was given.
 * DialogNames.GiftCouponDialog holds the same string, so either constant names this prefab.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class GiftCouponOpenDialogPayload : BaseOpenDialogPayload
    {
        public GiftCouponOpenDialogPayload(DialogPriority priority, PromotionData promotionData)
                : base(DialogNames.GiftCoupon, priority)
        {
            PromotionData = promotionData;
        }

        public PromotionData PromotionData { get; private set; }
    }
}
