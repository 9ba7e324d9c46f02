using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class LoadSlotBonusSoundsPayload : BaseSoundPayload
    {
        /// <summary>
        /// Identifies, by id, the machine whose bonus sounds should load.
        /// </summary>
        public LoadSlotBonusSoundsPayload(int slotMachineId)
        {
            SlotMachineId = slotMachineId;
        }

        public int SlotMachineId { get; private set; }
    }
}
