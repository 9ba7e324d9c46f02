/*
 * Requests the prefab named NewRankDialog through the MemeberRankUpDialog constant, with only a
 * priority and no data.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class MemberRankUpOpenDialogPayload : BaseOpenDialogPayload
    {
        public MemberRankUpOpenDialogPayload(DialogPriority priority)
            : base(DialogNames.MemeberRankUpDialog, priority)
        {
        }
    }
}
