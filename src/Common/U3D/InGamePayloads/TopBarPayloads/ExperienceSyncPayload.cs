/*
 * Carries only a flag choosing whether the top bar's experience sync is shown with animation. No
 * experience value is included.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads
{
    public class ExperienceSyncPayload : BaseInGamePayload
    {
        public ExperienceSyncPayload(bool isWithAnimation) : base()
        {
            IsWithAnimation = isWithAnimation;
        }

        public bool IsWithAnimation { get; private set; }
    }
}
