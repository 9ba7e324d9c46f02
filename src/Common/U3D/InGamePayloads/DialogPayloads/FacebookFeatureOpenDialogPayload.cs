/*
 * Requests the Facebook_connection dialog with only a priority. It holds no extra data, and
 * IsForceQueue keeps the base default of false.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class FacebookFeatureOpenDialogPayload : BaseOpenDialogPayload
    {
        public FacebookFeatureOpenDialogPayload(DialogPriority priority)
            : base(DialogNames.Facebook_connection, priority)
        {
        }
    }
}
