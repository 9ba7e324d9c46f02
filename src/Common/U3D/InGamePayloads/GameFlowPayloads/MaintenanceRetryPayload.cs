using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// Empty marker payload; receivers react to its type alone.
    /// </summary>
    public class MaintenanceRetryPayload : BaseInGamePayload
    {
    }
}
