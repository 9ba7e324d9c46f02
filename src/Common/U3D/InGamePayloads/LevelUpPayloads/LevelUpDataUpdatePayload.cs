using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads
{
    /// <summary>
    /// Empty marker payload; no level-up data travels with it.
    /// </summary>
    public class LevelUpDataUpdatePayload : BaseInGamePayload
    {
    }
}
