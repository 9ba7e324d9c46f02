/*
 * Exposes the Facebook gifts that are still pending.
 */
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts.Messages
{
    public interface IMessagesAndGiftsManager
    {
        FacebookGifts PendingFacebookGifts { get; }
    }
}
