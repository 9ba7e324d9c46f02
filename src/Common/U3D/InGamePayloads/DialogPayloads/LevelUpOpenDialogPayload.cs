/*
 * Requests LevelUpDialog and carries the LevelUpBonusObj. The constructor parameter
 * levelUpBonusEvent is exposed as LevelUpBonusEventData, and priority comes last.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class LevelUpOpenDialogPayload : BaseOpenDialogPayload
    {
        public LevelUpOpenDialogPayload(LevelUpBonusObj levelUpBonusEvent, DialogPriority priority)
                : base(DialogNames.LevelUpDialog, priority)
        {
            LevelUpBonusEventData = levelUpBonusEvent;
        }

        public LevelUpBonusObj LevelUpBonusEventData { get; private set; }
    }
}
