/*
 * Requests PaytablePrefab for one machine, identified by MachineId. The machine id comes first in
 * the constructor and priority last.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class PaytableOpenDialogPayload : BaseOpenDialogPayload
    {
        public PaytableOpenDialogPayload(int machineId, DialogPriority priority)
            : base(DialogNames.PaytablePrefab, priority)
        {
            MachineId = machineId;
        }

        public int MachineId { get; private set; }
    }
}
