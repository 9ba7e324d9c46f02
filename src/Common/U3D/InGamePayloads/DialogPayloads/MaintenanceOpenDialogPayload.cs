/*
 * Requests the prefab named DownForMaintenanceDialog and carries a Texture2D.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class MaintenanceOpenDialogPayload : BaseOpenDialogPayload
    {
        /// <summary>
        /// Priority defaults to Normal here, while most payloads require it to be given.
        /// </summary>
        public MaintenanceOpenDialogPayload(Texture2D maintananceImage, DialogPriority priority = DialogPriority.Normal)
            : base(DialogNames.MaintenanceDialog, priority)
        {
            MaintananceImage = maintananceImage;
        }

        public Texture2D MaintananceImage { get; private set; }
    }
}
