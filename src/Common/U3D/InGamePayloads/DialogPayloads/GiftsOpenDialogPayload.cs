/*
 * Requests the Gifts&Inbox dialog with a flag for the messages tab.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class GiftsOpenDialogPayload : BaseOpenDialogPayload
    {
        /// <summary>
        /// Priority comes second here, after the tab flag.
        /// </summary>
        public GiftsOpenDialogPayload(bool isMessagesTab, DialogPriority priority)
                : base(DialogNames.GiftsInbox, priority)
        {
            IsMessagesTab = isMessagesTab;
        }

        public bool IsMessagesTab { get; private set; }
    }
}
