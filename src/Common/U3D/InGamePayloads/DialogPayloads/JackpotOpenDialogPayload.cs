/*
 * Requests the Jackpot dialog with the amount won, the machine id and an optional label for the
 * kind of jackpot.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class JackpotOpenDialogPayload : BaseOpenDialogPayload
    {
        /// <summary>
        /// jackpotKind defaults to the empty string, not null, when omitted.
        /// </summary>
        public JackpotOpenDialogPayload(DialogPriority priority, long jackpotAmount, int machineId, string jackpotKind = "")
                : base(DialogNames.Jackpot, priority)
        {
            JackpotAmount = jackpotAmount;
            MachineId = machineId;
            JackpotKind = jackpotKind;
        }

        public long JackpotAmount { get; private set; }
        public int MachineId { get; private set; }
        public string JackpotKind { get; private set; }
    }
}
