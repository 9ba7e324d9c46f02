/*
 * Requests GeneralMessageDialogue with a title, subtitle, message and button label. It has the
 * same text fields as ErrorOpenDialogPayload, minus the error code and the exit-game flag.
 * GenericDialogResultPayload holds an instance of it.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class GenericOpenDialogPayload : BaseOpenDialogPayload
    {
        public GenericOpenDialogPayload(DialogPriority priority, string title, string subTitle, string message, string buttonText)
                : base(DialogNames.GeneralMessageDialogue, priority)
        {
            Title = title;
            SubTitle = subTitle;
            Message = message;
            ButtonText = buttonText;
        }

        public string Title { get; private set; }
        public string SubTitle { get; private set; }
        public string Message { get; private set; }
        public string ButtonText { get; private set; }
    }
}
