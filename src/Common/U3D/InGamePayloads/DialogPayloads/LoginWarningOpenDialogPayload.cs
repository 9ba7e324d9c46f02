/*
 * Requests LoginWarningDialog with an AccountType. LoginWarningResultPayload carries a property of
 * the same name and type, so both payloads expose the account type the same way.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class LoginWarningOpenDialogPayload : BaseOpenDialogPayload
    {
        public LoginWarningOpenDialogPayload(DialogPriority priority, AccountType accountType)
                : base(DialogNames.LoginWarningDialog, priority)
        {
            AccountType = accountType;
        }

        public AccountType AccountType { get; private set; }
    }
}
