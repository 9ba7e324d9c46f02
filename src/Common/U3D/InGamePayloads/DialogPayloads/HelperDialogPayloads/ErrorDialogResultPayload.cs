/*
 * Wraps an ErrorOpenDialogPayload, so the whole error dialog request, text and error code
 * included, travels inside a separate payload type.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads
{
    public class ErrorDialogResultPayload : BaseInGamePayload
    {
        public ErrorDialogResultPayload(ErrorOpenDialogPayload genericDialogPayload)
        {
            ErrorDialogPayload = genericDialogPayload;
        }

        public ErrorOpenDialogPayload ErrorDialogPayload { get; private set; }
    }
}
