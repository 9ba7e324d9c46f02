/*
 * Requests UnlockSafeDialog with only a priority. Unlike most payloads, it forwards the caller's
 * isForceQueue, which defaults to false.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class UnlockSafeOpenDialogPayload : BaseOpenDialogPayload
    {
        public UnlockSafeOpenDialogPayload(DialogPriority priority, bool isForceQueue = false) 
            : base(DialogNames.UnlockSafeDialog, priority, isForceQueue)
        {
        }
    }
}
