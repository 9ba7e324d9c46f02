/*
 * Carries no data at all. The payload's type alone tells listeners to restore the buy button.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads
{
    public class TopBarRestoreBuyButtonPayload : BaseInGamePayload
    {
        public TopBarRestoreBuyButtonPayload()
            : base()
        {
        }
    }
}
