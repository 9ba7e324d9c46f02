/*
 * Shows an admin deposit with its formatted amount and message, and tells the server the deposit
 * was collected when the dialog is dismissed. Initialize stores the deposit id that
 * OnDismissDialog later sends.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminDeposit.Scripts
{
    public class AdminDepositDialog : BaseDialog
    {
        public GameObject CollectNowButton;
        public BitMapLabel ClubCoinsAmountText;
        public BitMapLabel MessageText;

        private int _depositeId;

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            // The cast throws if a payload of a different type is passed.
            var payload = (AdminDepositOpenDialogPayload)openDialogPayload;

            _depositeId = payload.Id;

            ClubCoinsAmountText.text = Singleton<StringFormatter>.Default.FormatMoney(payload.Amount, true);
            MessageText.text = payload.Msg;

            CollectNowButton.CreateGenericButtonCommand(OnCollectButton, SceneTextureContainers.DialogButton);
        }

        /// <summary>
        /// The button only logs and dismisses. The collect request goes out from OnDismissDialog,
        /// so it is sent on any path that runs that hook.
        /// </summary>
        private void OnCollectButton()
        {
            LogHelper.Log(LogOperationType.Billing, "AdminDepositCollected", LogTarget.Console);
            DismissDialog();
        }

        public override void OnDismissDialog()
        {
            SendCollectDepositRequestToServer(_depositeId);
        }

        private void SendCollectDepositRequestToServer(int depositeid)
        {
            AdminDepositeNetCommand.CollectDeposit(depositeid);
        }
    }
}
