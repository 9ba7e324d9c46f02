using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads
{
    /// <summary>
    /// The player's store purchase history from the CMD_PURCHASE_HISTORY reply; empty when the
    /// request failed.
    /// </summary>
    public class PurchaseHistoryPayload : BaseInGamePayload
    {
        public PurchaseHistoryPayload(IList<PurchaseHistoryItem> purchaseHistoryItems)
        {
            PurchaseHistoryItems = purchaseHistoryItems;
        }

        public IList<PurchaseHistoryItem> PurchaseHistoryItems { get; private set; }
    }
}
