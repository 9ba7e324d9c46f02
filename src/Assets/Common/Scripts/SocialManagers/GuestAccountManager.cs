/*
 * Social manager for guest accounts: login sends a guest authentication command, logout only
 * clears UserId, and the access token is always empty.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.SocialManagers;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Modularity;


namespace cyreno.SlotsClub.Assets.Common.Scripts.SocialManagers
{
    [IocTypeMap(typeof(IGuestAccountManager), true, false, InstantiateOnRegistration = true)]
    public class GuestAccountManager : BaseSocialManager, IGuestAccountManager
    {
        /// <summary>
        /// Only sends the request through AuthNetCommand; no result is handled here.
        /// </summary>
        public override void Login()
        {
            AuthNetCommand.AuthGuest();
        }

        public override void Logout()
        {
            UserId = string.Empty;
        }

        public override string GetAccessToken()
        {
            return string.Empty;
        }
    }
}
