/*
 * Requests WebViewDialog with a URL. Url has a public setter, so unlike the other values here it
 * can change after construction.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class WebViewOpenDialogPayload : BaseOpenDialogPayload
    {
        public WebViewOpenDialogPayload(string url, DialogPriority priority)
            : base(DialogNames.WebViewDialog, priority)
        {
            Url = url;
        }

        public string Url { get; set; }
    }
}
