using cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads
{
    /// <summary>
    /// Empty marker payload; no hot-symbol data travels with it.
    /// </summary>
    public class HotSymbolEndedPayload : BaseHotSymbolPayload
    {
    }
}
