/*
 * Requests FreeSpinsEndDialog with the total win across the free spins, the number of spins and
 * the machine id.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class FreeSpinsEndOpenDialogPayload : BaseOpenDialogPayload
    {
        /// <summary>
        /// Unlike most payloads here, priority comes last in the argument list, after the win
        /// total, spin count and machine id.
        /// </summary>
        public FreeSpinsEndOpenDialogPayload(long totalWin, int totalFreeSpins, int machineId, DialogPriority priority)
            : base(DialogNames.FreeSpinsEndDialog, priority)
        {
            TotalWin = totalWin;
            TotalFreeSpins = totalFreeSpins;
            MachineId = machineId;
        }

        public long TotalWin { get; private set; }

        public int TotalFreeSpins { get; private set; }

        public int MachineId { get; private set; }
    }
}
