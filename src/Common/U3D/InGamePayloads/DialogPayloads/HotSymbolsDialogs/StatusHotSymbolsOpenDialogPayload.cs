/*
 * Requests HotSymbolPanel with a bonus amount held as a long. Priority comes after the value, as
 * in the other hot-symbol payloads.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HotSymbolsDialogs
{
    public class StatusHotSymbolsOpenDialogPayload : BaseOpenDialogPayload
    {
        public StatusHotSymbolsOpenDialogPayload(long bonus, DialogPriority priority)
                : base(DialogNames.HotSymbolPanel, priority)
        {
            Bonus = bonus;
        }

        public long Bonus { get; private set; }
    }
}
