/*
 * Requests BonusLevelStartDialog with a bonus total held as an int. The end-of-bonus payload uses
 * long for its amount.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class StartBonusOpenDialogPayload : BaseOpenDialogPayload
    {
        public StartBonusOpenDialogPayload(DialogPriority priority, int totalBonus)
                : base(DialogNames.BonusLevelStartDialog, priority)
        {
            TotalBonus = totalBonus;
        }

        public int TotalBonus { get; private set; }
    }
}
