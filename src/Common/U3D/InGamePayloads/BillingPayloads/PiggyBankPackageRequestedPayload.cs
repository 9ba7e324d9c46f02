using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads
{
    /// <summary>
    /// Asks the billing manager for the member bonus safe's unlock offer (the safe's button in
    /// the side panel). Carries no data; the amount is in the user data's piggy bank.
    /// </summary>
    public class PiggyBankPackageRequestedPayload : BaseInGamePayload
    {
    }
}
