using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads {
    public class RateUsOpenDialogPayload : BaseOpenDialogPayload {
        /// <summary>
        /// Rate-us prompt; it carries nothing beyond name and priority.
        /// </summary>
        public RateUsOpenDialogPayload(DialogPriority priority)
            : base(DialogNames.RateUsDialog, priority) {
        }
    }
}
