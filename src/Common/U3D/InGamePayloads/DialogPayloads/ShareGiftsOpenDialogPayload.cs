using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class ShareGiftsOpenDialogPayload : BaseOpenDialogPayload
    {
        /// <summary>
        /// The friend list is kept by reference, so later changes to that list show here.
        /// dialogType is exposed as DialogType.
        /// </summary>
        public ShareGiftsOpenDialogPayload(DialogPriority priority, IList<ClubFriendObj> clubFriendObjs, SocialRequestType dialogType)
                : base(DialogNames.ShareGifts, priority)
        { 
            ClubFriendObjs = clubFriendObjs;
            DialogType = dialogType;
        }

        public IList<ClubFriendObj> ClubFriendObjs { get; private set; }

        public SocialRequestType DialogType { get; private set; }
    }
}
