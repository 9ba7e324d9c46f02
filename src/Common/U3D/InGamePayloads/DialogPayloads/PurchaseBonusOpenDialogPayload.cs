/*
 * Requests SpecialClaimDialog with a PurchaseBonus object.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class PurchaseBonusOpenDialogPayload : BaseOpenDialogPayload
    {
        /// <summary>
        /// The base call passes true for isForceQueue, so every instance has IsForceQueue set,
        /// whatever the caller wants.
        /// </summary>
        public PurchaseBonusOpenDialogPayload(DialogPriority priority, PurchaseBonus purchaseBonus)
            : base(DialogNames.SpecialClaimDialog, priority, true)
        {
            PurchaseBonus = purchaseBonus;
        }

        public PurchaseBonus PurchaseBonus { get; private set; }
    }
}
