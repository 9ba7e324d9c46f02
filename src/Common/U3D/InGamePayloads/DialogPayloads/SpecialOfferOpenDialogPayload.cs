/*
 * Requests the prefab named SpecialOfferDialogue. It has the same data and ToString shape as
 * PurchaseOpenDialogPayload; only the prefab name and the header text differ.
 */
using System.Text;
using Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads {
    public class SpecialOfferOpenDialogPayload : BaseOpenDialogPayload {
        public SpecialOfferOpenDialogPayload(PurchasePackagesObj purchasePackagesObj, bool isNoMoreCoins, DialogPriority priority)
            : base(DialogNames.SpecialOfferDialog, priority) {
            PurchasePackagesObj = purchasePackagesObj;
            IsNoMoreCoins = isNoMoreCoins;
        }

        public PurchasePackagesObj PurchasePackagesObj { get; private set; }

        public bool IsNoMoreCoins { get; private set; }

        /// <summary>
        /// Writes the header, then the packages' own text if they are not null. IsNoMoreCoins is
        /// left out of the output.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();

            sb.AppendLine("[SpecialOfferOpenDialogPayload]");
            // With null packages, the header line alone is returned.
            if (PurchasePackagesObj != null) {
                sb.AppendLine(PurchasePackagesObj.ToString());
            }

            return sb.ToString();
        }
    }
}
