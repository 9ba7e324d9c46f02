/*
 * Requests the SlotUnlocked dialog with the unlocked machine's id and a
 * PlayLevelUpAnimationPayload, so this payload holds another payload as data. It is distinct from
 * NewMachineAddedOpenDialogPayload, which targets NewMachineDialog.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class NewMachineOpenDialogPayload : BaseOpenDialogPayload
    {
        public NewMachineOpenDialogPayload(int machineId, PlayLevelUpAnimationPayload playLevelUpAnimationPayload, DialogPriority priority) : base(DialogNames.SlotUnlocked, priority)
        {
            MachineId = machineId;
            PlayLevelUpAnimationPayload = playLevelUpAnimationPayload;
        }

        public int MachineId { get; private set; }

        public PlayLevelUpAnimationPayload PlayLevelUpAnimationPayload { get; private set; }
    }
}
