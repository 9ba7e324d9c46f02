using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    /// <summary>
    /// Opens the admin deposit dialog for one deposit of the server's GetAdminDeposits reply, at
    /// High priority like the admin messages. The dialog collects the deposit by its id. It is
    /// force-queued, since the reply opens one dialog per deposit.
    /// </summary>
    public class AdminDepositOpenDialogPayload : BaseOpenDialogPayload
    {
        public AdminDepositOpenDialogPayload(int id, int amount, string msg)
            : base(DialogNames.AdminDepositDialog, DialogPriority.High, true)
        {
            Id = id;
            Amount = amount;
            Msg = msg;
        }

        public int Id { get; private set; }

        public int Amount { get; private set; }

        public string Msg { get; private set; }
    }
}
