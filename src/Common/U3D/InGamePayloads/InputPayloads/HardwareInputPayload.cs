using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.InputPayloads
{
    /// <summary>
    /// Carries which hardware button was pressed, fixed once constructed.
    /// </summary>
    public class HardwareInputPayload : BaseInGamePayload
    {
        public HardwareInputPayload(HardwareButton pressedButton)
        {
            PressedButton = pressedButton;
        }

        public HardwareButton PressedButton { get; private set; }
    }
}
