/*
 * Requests BonusLevelEndDialog with the amount won in the bonus, the bet and the machine id, all
 * fixed at construction.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class EndBonusOpenDialogPayload : BaseOpenDialogPayload
    {
        public EndBonusOpenDialogPayload(DialogPriority priority, long bonusWon, long userBet, int machineId)
            : base(DialogNames.BonusLevelEndDialog, priority)
        {
            // The bonusWon argument is exposed under the name TotalBonusWon.
            TotalBonusWon = bonusWon;
            UserBet = userBet;
            MachineId = machineId;
        }

        public long TotalBonusWon { get; private set; }
        public long UserBet { get; private set; }
        public int MachineId { get; private set; }
    }
}
