using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// Carries no data; the type alone is the signal.
    /// </summary>
    public class InitalFreeSpaceCheckPayload : BaseInGamePayload
    {
    }
}
