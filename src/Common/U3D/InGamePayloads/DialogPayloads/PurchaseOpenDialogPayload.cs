/*
 * Requests PurchaseDialog with a set of purchase packages and a flag for the out-of-coins case. It
 * overrides ToString to give a readable text form.
 */
using System.Text;
using Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads {
    public class PurchaseOpenDialogPayload : BaseOpenDialogPayload {
        public PurchaseOpenDialogPayload(PurchasePackagesObj purchasePackagesObj, bool isNoMoreCoins, DialogPriority priority)
            : base(DialogNames.PurchaseDialog, priority) {
            PurchasePackagesObj = purchasePackagesObj;
            IsNoMoreCoins = isNoMoreCoins;
        }

        public PurchasePackagesObj PurchasePackagesObj { get; private set; }

        public bool IsNoMoreCoins { get; private set; }

        /// <summary>
        /// Builds a header line and then, if packages are present, their own ToString on a second
        /// line. IsNoMoreCoins is not included in the text. Each AppendLine adds a line terminator.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();

            sb.AppendLine("[PurchaseOpenDialogPayload]");
            // With null packages, the result is only the header line plus its terminator.
            if (PurchasePackagesObj != null) {
                sb.AppendLine(PurchasePackagesObj.ToString());
            }

            return sb.ToString();
        }
    }
}
