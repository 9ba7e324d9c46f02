/*
 * Listens on the shared Messenger for coupon-check messages and passes the coupon id from each
 * message's link data to PromoNetCommand.GetPromoServer. The subscription is made in Subscribe, so
 * messages are handled only after that call.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DeepLinkPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;

namespace cyreno.SlotsClub.Common.U3D.Handlers
{
    [MessengerConsumer(typeof(IDeepLinkHandler), InstantiateOnRegistration = true)]
    public class DeepLinkHandler : IDeepLinkHandler, IMessengerConsumer
    {
        public void Subscribe()
        {
            Singleton<IMessenger, Messenger>.Default.Subscribe<CheckForCouponPayload>(OnCheckForCouponPayload);
        }

        private void OnCheckForCouponPayload(CheckForCouponPayload checkForCouponPayload)
        {
            PromoNetCommand.GetPromoServer(checkForCouponPayload.CouponLinkData.CouponId);
        }
    }
}
