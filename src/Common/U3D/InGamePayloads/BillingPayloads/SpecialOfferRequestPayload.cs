using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads
{
    /// <summary>
    /// Asks the billing manager to fetch the packages and open the special offer. Whether the
    /// player ran out of coins is carried through to the dialog, which then suggests inviting
    /// friends when it is closed without a purchase.
    /// </summary>
    public class SpecialOfferRequestPayload : BaseInGamePayload
    {
        public SpecialOfferRequestPayload(bool isFromNoMoreCoins)
        {
            IsFromNoMoreCoins = isFromNoMoreCoins;
        }

        public bool IsFromNoMoreCoins { get; private set; }
    }
}
