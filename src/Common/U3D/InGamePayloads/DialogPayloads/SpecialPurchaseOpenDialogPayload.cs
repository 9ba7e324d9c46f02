/*
 * Requests SpecialPurchaseDialog with purchase packages only. It lacks the out-of-coins flag that
 * the other two package payloads carry.
 */
using System.Text;
using Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads {
    public class SpecialPurchaseOpenDialogPayload : BaseOpenDialogPayload {

        public SpecialPurchaseOpenDialogPayload(PurchasePackagesObj purchasePackagesObj,
            DialogPriority priority) : base(DialogNames.SpecialPurchaseDialog, priority) {
            PurchasePackagesObj = purchasePackagesObj;
        }

        public PurchasePackagesObj PurchasePackagesObj { get; private set; }

        /// <summary>
        /// Returns the header line, followed by the packages' ToString on its own line when
        /// packages are present.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();

            sb.AppendLine("[SpecialPurchaseOpenDialogPayload]");
            // Skipped for null packages, so the output is then just the header.
            if (PurchasePackagesObj != null) {
                sb.AppendLine(PurchasePackagesObj.ToString());
            }

            return sb.ToString();
        }
    }
}
