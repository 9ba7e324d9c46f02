/*
 * Requests PurchaseNotifyDialog with a ConsumeMobilePurchaseObj. The object is stored as given and
 * exposed read-only, and priority is the constructor's last argument.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class PurchaseNotifyOpenDialogPayload : BaseOpenDialogPayload
    {
        public PurchaseNotifyOpenDialogPayload(ConsumeMobilePurchaseObj consumeMobilePurchaseObj, DialogPriority priority) : base(DialogNames.PurchaseNotifyDialog, priority)
        {
            ConsumeMobilePurchaseObj = consumeMobilePurchaseObj;
        }

        public ConsumeMobilePurchaseObj ConsumeMobilePurchaseObj { get; private set; }
    }
}
