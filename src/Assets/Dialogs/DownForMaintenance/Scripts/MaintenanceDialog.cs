/*
 * Shows a maintenance image supplied by the open payload and, when dismissed, publishes a retry
 * message.
 */
using UnityEngine;
using BRIRENEX.Common.Messaging;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;

namespace cyreno.SlotsClub.Assets.Dialogs.DownForMaintenance.Scripts
{
    public class MaintenanceDialog : BaseDismissibleDialog
    {
        #region Editor Variables

        public Renderer MaintananceImageRenderer;

        #endregion

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var maintenancePayload = (MaintenanceOpenDialogPayload)openDialogPayload;

            // sharedMaterial changes the material asset itself, so every renderer that shares it
            // shows the new texture too.
            MaintananceImageRenderer.sharedMaterial.mainTexture = maintenancePayload.MaintananceImage;
        }

        public override void OnDismissDialog()
        {
            this.Publish(new MaintenanceRetryPayload());
        }
    }
}
