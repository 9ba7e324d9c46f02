/*
 * Carries only an animation flag for a money sync on the top bar. It includes no amount.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads
{
    public class MoneySyncPayload : BaseInGamePayload
    {
        public MoneySyncPayload(bool isWithAnimation) : base()
        {
            IsWithAnimation = isWithAnimation;
        }

        public bool IsWithAnimation { get; private set; }
    }
}
