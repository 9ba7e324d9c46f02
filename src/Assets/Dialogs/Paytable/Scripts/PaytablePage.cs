/*
 * A dialog whose only behaviour is swapping the texture on its background placeholder; opening and
 * dismissing do nothing.
 */
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using BRIRENEX.Common.Extensions;

namespace cyreno.SlotsClub.Assets.Dialogs.Paytable.Scripts
{
    public class PaytablePage : BaseDismissibleDialog
    {
        protected override void Awake()
        {
            base.Awake();
            // Registers a command whose action is empty on the page object.
            gameObject.CreateCommand(() => { });
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
        }

        public void SetTexture(Texture2D texture)
        {
            var backgroundPlaceHolder = BackgroundPlaceHolder.GetComponent<Renderer>();

            backgroundPlaceHolder.material.mainTexture = texture;
        }

        public override void OnDismissDialog()
        {
        }
    }
}
