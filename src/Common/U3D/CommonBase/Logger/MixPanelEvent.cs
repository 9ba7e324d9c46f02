/*
 * Analytics event ids; the suppression allows their upper-case names.
 */
using System.Diagnostics.CodeAnalysis;

namespace cyreno.SlotsClub.Common.U3D.CommonBase.Logger
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
	public enum MixPanelEvent
    {
        /// <summary>
        /// Values are explicit and not in order: this one is 1100, while the rest run from 620 to
        /// 628.
        /// </summary>
        FTU_ENTER_LOBBY = 1100,
        FTU_MACHINE_ENTER = 620,
        PURCHASE_DIALOG_OPENED = 621,
        PURCHASE_REQUESTED = 622,
        PURCHASE_SUCCESSFUL = 623,
        FB_ACTION = 624,
        ERROR_DIALOG = 625,
        MACHINE_FIRST_SPIN = 626,
        NEW_MACHINE_DIALOG_CLICKED = 627,
        MACHINE_CLICKED = 628,
    }
}
