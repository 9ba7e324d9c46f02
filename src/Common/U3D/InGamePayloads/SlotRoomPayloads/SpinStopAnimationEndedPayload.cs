using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    public class SpinStopAnimationEndedPayload : BaseInGamePayload
    {
        /// <summary>
        /// One flag tells handlers whether the finished spin was a big win.
        /// </summary>
        public SpinStopAnimationEndedPayload(bool isBigWin)
        {
            IsBigWin = isBigWin;
        }

        public bool IsBigWin { get; private set; }
    }
}
