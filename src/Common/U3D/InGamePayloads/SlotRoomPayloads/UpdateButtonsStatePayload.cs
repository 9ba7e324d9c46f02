using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads
{
    public class UpdateButtonsStatePayload : BaseInGamePayload
    {
        /// <summary>
        /// Carries a single enable flag, fixed once the payload is constructed.
        /// </summary>
        public UpdateButtonsStatePayload(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; private set; }
    }
}
