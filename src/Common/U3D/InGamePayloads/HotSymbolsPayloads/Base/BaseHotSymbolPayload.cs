using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads.Base
{
    /// <summary>
    /// Shared base for hot-symbol payloads; adds no members of its own.
    /// </summary>
    public class BaseHotSymbolPayload : BaseInGamePayload { }
}
