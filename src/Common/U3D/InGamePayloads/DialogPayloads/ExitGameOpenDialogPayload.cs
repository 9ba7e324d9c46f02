/*
 * Requests ExitGameDialog with only a priority. It carries no data of its own, and IsForceQueue
 * stays false.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class ExitGameOpenDialogPayload : BaseOpenDialogPayload
    {
        public ExitGameOpenDialogPayload(DialogPriority priority)
                : base(DialogNames.ExitGameDialog, priority)
        {
        }
    }
}
