/*
 * Requests KeepPlayingTrialSlotDialog with a machine id and name. Both are stored without checks,
 * and priority is the last constructor argument.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class KeepPlayingTrialSlotOpenDialogPayload : BaseOpenDialogPayload
    {
        public KeepPlayingTrialSlotOpenDialogPayload(int machineId, string machineName, DialogPriority priority)
                : base(DialogNames.KeepPlayingTrialSlotDialog, priority)
        {
            MachineId = machineId;
            MachineName = machineName;
        }

        public int MachineId { get; private set; }

        public string MachineName { get; private set; }
    }
}
