/*
 * Carries a single ButtonState for the top bar's back button. The state is set in the constructor
 * and is read-only afterwards.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads
{
    public class ChangeBackBtnStateTopBarPayload : BaseInGamePayload
    {
        public ChangeBackBtnStateTopBarPayload(ButtonState state) : base()
        {
            State = state;
        }

        public ButtonState State { get; private set; }
    }
}
