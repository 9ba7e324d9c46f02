/*
 * Carries a priority level with a request to clear queued dialogs. It derives from
 * BaseInGamePayload, not BaseOpenDialogPayload, so it has no prefab name.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads
{
    public class ClearAllDialogInQueuePayload : BaseInGamePayload
    {
        /// <summary>
        /// Omitting the argument gives DialogPriority.Normal, which is 0.
        /// </summary>
        public ClearAllDialogInQueuePayload(DialogPriority dialogPriorityToClear = DialogPriority.Normal)
        {
            DialogPriorityToClear = dialogPriorityToClear;
        }

        public DialogPriority DialogPriorityToClear { get; private set; }
    }
}
