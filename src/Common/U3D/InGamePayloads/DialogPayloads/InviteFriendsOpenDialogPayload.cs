/*
 * Requests InviteDialog with priority first and then the InvitableFriendsObj it received. The
 * object is stored as given, with no null check, and is exposed read-only.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class InviteFriendsOpenDialogPayload : BaseOpenDialogPayload
    {
        public InviteFriendsOpenDialogPayload(DialogPriority priority, InvitableFriendsObj invitableFriendsObj)
                : base(DialogNames.InviteDialog, priority)
        {
            InvitableFriendsObj = invitableFriendsObj;
        }

        public InvitableFriendsObj InvitableFriendsObj { get; private set; }
    }
}
