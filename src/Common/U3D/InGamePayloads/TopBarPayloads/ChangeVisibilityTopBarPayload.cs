/*
 * Carries one visibility flag for the top bar. It is set at construction and cannot be changed
 * afterwards.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads
{
    public class ChangeVisibilityTopBarPayload : BaseInGamePayload
    {
        public ChangeVisibilityTopBarPayload(bool isVisible)
            : base()
        {
            IsVisible = isVisible;
        }

        public bool IsVisible { get; private set; }
    }
}
