using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads
{
    /// <summary>
    /// Empty marker payload; handlers react to its type alone.
    /// </summary>
    public class RateUsCheckPayload : BaseInGamePayload
    {
    }
}
