/*
 * Marker payload with no data. Its type alone carries the meaning.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads
{
    public class HardwareBackDismissDialogPayload : BaseInGamePayload
    {
    }
}
