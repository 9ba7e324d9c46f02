/*
 * Requests ErrorDialog with text for a title, a subtitle, an error code, a message and a button
 * label. ErrorDialogResultPayload holds an instance of this type.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class ErrorOpenDialogPayload : BaseOpenDialogPayload
    {
        public ErrorOpenDialogPayload(DialogPriority priority, string title, string subTitle, string errorCode, string message, string buttonText, bool isDismissableByExitGame = false)
                : base(DialogNames.ErrorDialog, priority)
        {
            Title = title;
            SubTitle = subTitle;
            ErrorCode = errorCode;
            Message = message;
            ButtonText = buttonText;
            IsDismissableByExitGame = isDismissableByExitGame;
        }

        public string Title { get; private set; }
        public string SubTitle { get; private set; }
        public string ErrorCode { get; private set; }
        public string Message { get; private set; }
        public string ButtonText { get; private set; }
        /// <summary>
        /// False when the argument is omitted. ErrorCode is kept as a string, so no numeric parsing
        /// or range check happens here.
        /// </summary>
        public bool IsDismissableByExitGame { get; private set; }
    }
}
