/*
 * Requests MenuDialogPrefab with only a priority. It carries no data and uses the base default for
 * IsForceQueue.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class MenuOpenDialogPayload : BaseOpenDialogPayload
    {
        public MenuOpenDialogPayload(DialogPriority priority)
                : base(DialogNames.MenuDialogPrefab, priority)
        {
        }
    }
}
