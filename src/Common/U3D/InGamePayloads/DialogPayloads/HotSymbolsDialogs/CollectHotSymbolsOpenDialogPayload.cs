/*
 * Requests HotSymbolCollect with an icon name and a bonus amount. It is one of three hot-symbol
 * payloads, and each one maps to its own DialogNames prefab.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HotSymbolsDialogs
{
    public class CollectHotSymbolsOpenDialogPayload : BaseOpenDialogPayload
    {
        /// <summary>
        /// Priority comes last, after the icon name and the amount.
        /// </summary>
        public CollectHotSymbolsOpenDialogPayload(string iconName, long bonusAmount, DialogPriority priority)
                : base(DialogNames.HotSymbolCollect, priority)
        {
            IconName = iconName;
            BonusAmount = bonusAmount;
        }

        public string IconName { get; private set; }
        public long BonusAmount { get; private set;}
    }
}
