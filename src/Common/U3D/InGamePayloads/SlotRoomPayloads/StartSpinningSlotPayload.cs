using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    public class StartSpinningSlotPayload : BaseInGamePayload
    {
        /// <summary>
        /// Free spins and gift spins both default to false.
        /// </summary>
        public StartSpinningSlotPayload(int currentLines, int currentBet, int currentMachine, bool isFreeSpin = false, bool isGiftSpin = false)
        {
            CurrentLines = currentLines;
            CurrentBet = currentBet;
            CurrentMachine = currentMachine;
            IsFreeSpin = isFreeSpin;
            IsGiftSpin = isGiftSpin;
        }

        public int CurrentLines { get; private set; }

        public int CurrentBet { get; private set; }

        public int CurrentMachine { get; private set; }

        /// <summary>
        /// This is the only public setter here, so handlers may change IsFreeSpin after the payload
        /// is created.
        /// </summary>
        public bool IsFreeSpin { get; set; }

        public bool IsGiftSpin { get; private set; }
    }
}
