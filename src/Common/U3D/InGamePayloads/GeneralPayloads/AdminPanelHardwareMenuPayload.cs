using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads
{
    /// <summary>
    /// Empty marker payload; handlers react to the type alone.
    /// </summary>
    public class AdminPanelHardwareMenuPayload : BaseInGamePayload {
    }
}
