using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    public class EnableSpinButtonPayload : BaseInGamePayload
    {
        /// <summary>
        /// One flag sets the button state: true enables it and false disables it.
        /// </summary>
        public EnableSpinButtonPayload(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; private set; }
    }
}
