using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    public class LoginRequestSocialPayload : BaseInGamePayload
    {
        /// <summary>
        /// Carries the account type for the login request, fixed once set.
        /// </summary>
        public LoginRequestSocialPayload(AccountType accountType)
        {
            AccountType = accountType;
        }

        public AccountType AccountType { get; private set; }
    }
}
