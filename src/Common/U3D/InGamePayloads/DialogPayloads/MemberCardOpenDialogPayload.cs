/*
 * Requests MemberCardDialog with only a priority. It holds no extra data, and IsForceQueue stays
 * false.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class MemberCardOpenDialogPayload : BaseOpenDialogPayload
    {
        public MemberCardOpenDialogPayload(DialogPriority priority)
            : base(DialogNames.MemberCardDialog, priority)
        {
        }

    }
}
