/*
 * Carries an AccountType as its only data. The property has the same name and type as the one on
 * LoginWarningOpenDialogPayload.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads
{
    public class LoginWarningResultPayload : BaseInGamePayload
    {
        public LoginWarningResultPayload(AccountType accountType)
        {
            AccountType = accountType;
        }

        public AccountType AccountType { get; private set; }
    }
}
