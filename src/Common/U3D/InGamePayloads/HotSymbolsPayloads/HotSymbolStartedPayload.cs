using cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads
{
    /// <summary>
    /// A start signal with one flag, IsInProgress, set at construction.
    /// </summary>
    public class HotSymbolStartedPayload : BaseHotSymbolPayload
    {
        public HotSymbolStartedPayload(bool isInProgress)
        {
            IsInProgress = isInProgress;
        }

        public bool IsInProgress { get; private set; }
    }
}
