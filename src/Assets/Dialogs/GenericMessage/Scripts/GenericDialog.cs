/*
 * Displays a title, message and button text from a GenericOpenDialogPayload and switches between
 * two layouts depending on whether a subtitle is given. When it closes, it publishes a result
 * payload that carries the original payload.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.GenericMessage.Scripts
{
    public class GenericDialog : BaseDialog
    {
        public GameObject OkButton;
        public BitMapLabel Title;
        public BitMapLabel SubTitle;
        public BitMapLabel Messsage;
        public BitMapLabel MesssageNoSubtitle;
        public BitMapLabel ButtonText;

        private GenericOpenDialogPayload _genericPayload;

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            _genericPayload = (GenericOpenDialogPayload)openDialogPayload;
            Title.text = _genericPayload.Title;
            ButtonText.text = _genericPayload.ButtonText;

            // A null or empty subtitle uses the single MesssageNoSubtitle label and hides SubTitle
            // and Messsage. A non-empty subtitle does the reverse, so only one layout is visible
            // at a time.
            if (_genericPayload.SubTitle.IsNullOrEmpty())
            {
                MesssageNoSubtitle.gameObject.SetActive(true);
                SubTitle.gameObject.SetActive(false);
                Messsage.gameObject.SetActive(false);

                MesssageNoSubtitle.text = _genericPayload.Message;
            }
            else
            {
                MesssageNoSubtitle.gameObject.SetActive(false);
                SubTitle.gameObject.SetActive(true);
                Messsage.gameObject.SetActive(true);

                SubTitle.text = _genericPayload.SubTitle;
                Messsage.text = _genericPayload.Message;
            }
            
            OkButton.CreateGenericButtonCommand(DismissDialog);
        }

        public override void OnDismissDialog()
        {
            // The payload that opened the dialog is sent back, so listeners can tell which generic
            // dialog was closed.
            Publish(new GenericDialogResultPayload(_genericPayload));
        }
    }
}
