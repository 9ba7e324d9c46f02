/*
 * Wraps a GenericOpenDialogPayload, so the whole message dialog request, with its title, text and
 * button label, is carried inside a separate payload type.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads
{
    public class GenericDialogResultPayload : BaseInGamePayload
    {
        public GenericDialogResultPayload(GenericOpenDialogPayload genericDialogPayload)
        {
            GenericDialogPayload = genericDialogPayload;
        }

        public GenericOpenDialogPayload GenericDialogPayload { get; private set; }
    }
}
