/*
 * Requests PurchaseConfirmationDialog and carries the PurchaseObj it was given. PurchaseObj comes
 * first in the constructor and priority second, and IsForceQueue keeps the base default of false.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class PurchaseConfirmationOpenDialogPayload : BaseOpenDialogPayload
    {
        public PurchaseConfirmationOpenDialogPayload(PurchaseObj purchaseObj, DialogPriority priority)
                : base(DialogNames.PurchaseConfirmationDialog, priority)
        {
            PurchaseObj = purchaseObj;
        }

        public PurchaseObj PurchaseObj { get; private set; }
    }
}
