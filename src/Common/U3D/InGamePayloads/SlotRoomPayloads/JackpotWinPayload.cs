using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    public class JackpotWinPayload : BaseInGamePayload
    {
        /// <summary>
        /// The jackpot amount is a long, fixed at construction.
        /// </summary>
        public JackpotWinPayload(long jackpotWinAmout)
        {
            JackpotWinAmout = jackpotWinAmout;
        }

        public long JackpotWinAmout { get; private set; }
    }
}
