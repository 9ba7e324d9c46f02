using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Serialization;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    /// <summary>
    /// Opens the admin message dialog with one message: from the server's GetAdminMessages reply,
    /// from the admin panel, or from a deep link. It is force-queued, since the reply opens one
    /// dialog per message.
    /// </summary>
    public class AdminMessageOpenDialogPayload : BaseOpenDialogPayload
    {
        public AdminMessageOpenDialogPayload(DialogPriority priority, AdminMessage adminMessage)
            : base(DialogNames.AdminMessageDialog, priority, true)
        {
            AdminMessage = adminMessage;
        }

        /// <summary>
        /// The deep-link form: High priority, the message comes from Init.
        /// </summary>
        public AdminMessageOpenDialogPayload()
            : this(DialogPriority.High, null)
        {
        }

        public AdminMessage AdminMessage { get; private set; }

        /// <summary>
        /// args is the message as JSON, with the keys of the GetAdminMessages reply ("title",
        /// "subTitle", "text", "imgURL").
        /// </summary>
        public override BaseInGamePayload Init(string args)
        {
            AdminMessage = JsonSerializer.CreateDataObj<AdminMessage>(args);
            return this;
        }
    }
}
