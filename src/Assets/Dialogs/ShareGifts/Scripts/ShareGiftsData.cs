/*
 * Pairs one club friend with a selection flag for gift sharing. Each friend starts checked, and
 * only the flag can change afterwards.
 */
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Assets.Dialogs.ShareGifts.Scripts
{
    public class ShareGiftsData
    {
        public ShareGiftsData(ClubFriendObj clubFriendObj)
        {
            IsChecked = true;
            ClubFriendObj = clubFriendObj;
        }

        public bool IsChecked { get; set; }
        public ClubFriendObj ClubFriendObj { get; private set; }
        
    }
}
