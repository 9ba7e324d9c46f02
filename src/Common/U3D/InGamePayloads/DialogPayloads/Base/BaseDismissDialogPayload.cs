using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base
{
    /// <summary>
    /// Tells that the dialog on screen has been dismissed, so the dialog manager can show the next
    /// queued one. Carries no data.
    /// </summary>
    public class BaseDismissDialogPayload : BaseInGamePayload
    {
    }
}
