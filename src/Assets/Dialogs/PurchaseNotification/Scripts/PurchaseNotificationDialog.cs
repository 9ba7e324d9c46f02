/*
 * Tells the player that coins from a mobile purchase were credited. Initialize shows the bought
 * amount as money, and the collect button only dismisses. The real work runs in OnDismissDialog,
 * so any dismissal syncs the user's currency, publishes a money sync and requests the piggy bank
 * state from the server.
 */
using UnityEngine;
using BRIRENEX.Common.Fonts.BitmapFont;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using BRIRENEX.Common.Logger.Base;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using BRIRENEX.Common.Core;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Assets.Dialogs.PurchaseNotification.Scripts
{
    public class PurchaseNotificationDialog : BaseDialog
    {
        public GameObject CollectNowButton;
        public BitMapLabel ClubCoinsAmountText;

        private int _purchaseId;

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            // A payload of any other type makes this cast throw.
            var purchaseNotifyOpenDialogPayload = (PurchaseNotifyOpenDialogPayload) openDialogPayload;

            ClubCoinsAmountText.text = Singleton<StringFormatter>.Default.FormatMoney(
                purchaseNotifyOpenDialogPayload.ConsumeMobilePurchaseObj.CoinsBought, true);
            
            CollectNowButton.CreateGenericButtonCommand(OnCollectButton, SceneTextureContainers.DialogButton);        
        }

        private void OnCollectButton()
        {
            DismissDialog();
        }

        public override void OnDismissDialog()
        {
            var userDataInterface = Resolve<IUserData>();

            // Local currency is synced before MoneySyncPayload is published, so the sync has
            // already happened when handlers of that payload run.
            userDataInterface.SyncUserDataWithCurrency();
            Publish(new MoneySyncPayload(true));
            
            GetPiggyBankNetCommand.GetPiggyBank();
        }
    }
}
