/*
 * Shows the result of a free-spins round. A MoneyCounter counts the total win up from zero while
 * its ResultUpdate events write each value into the label, and the number of spins is shown too.
 * On dismissal the win is added to the balance, several sync payloads are published, and a share
 * is sent if the share toggle is still checked. The handler is attached in OnEnable and detached
 * in OnDisable, and Awake creates the counter before either runs.
 */
using System.Globalization;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.FreeSpinsEnd.Scripts
{
    public class FreeSpinsEndDialog : BaseDismissibleDialog
    {
        private const string FreeSpinsMaterialPath = "free_spins_dialog";
        /// <summary>
        /// Length in seconds of the count-up animation on the total-win label.
        /// </summary>
        private const float AnimationTime = 1;

        public GameObject ContinueButton;
        public GameObject ShareButton;
        public BitMapLabel TotalWin;
        public BitMapLabel FreeSpinsNum;

        private MoneyCounter _moneyCounter;
        private FreeSpinsEndOpenDialogPayload _freeSpinsPayload;
        private ToggleButtonCommand _shareButtonCommand;

        protected override void Awake()
        {
            base.Awake();

            // The counter is added at runtime rather than wired in the scene, so it exists before
            // OnEnable subscribes to it.
            _moneyCounter = gameObject.AddComponent<MoneyCounter>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _moneyCounter.ResultUpdate += _moneyCounter_ResultUpdate;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _moneyCounter.ResultUpdate -= _moneyCounter_ResultUpdate;
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            _freeSpinsPayload = (FreeSpinsEndOpenDialogPayload)openDialogPayload;
            LoadDialogBackground(_freeSpinsPayload.MachineId, FreeSpinsMaterialPath);

            // Counts linearly from 0 to TotalWin over AnimationTime seconds. The label is updated
            // only through _moneyCounter_ResultUpdate, not here.
            _moneyCounter.StartCounting(0, _freeSpinsPayload.TotalWin, AnimationTime, EasingFunctionType.Linear, true, "general_money_up");
            SetFreeSpinsNum(_freeSpinsPayload.TotalFreeSpins);

            ContinueButton.CreateGenericButtonCommand(DismissDialog);
            InitShareButton();
        }

        private void _moneyCounter_ResultUpdate(object sender, GenericEventArgs<long> e)
        {
            long balance = e.Argument;
            // Each intermediate counter value is formatted as money, so the label climbs toward
            // TotalWin during the animation.
            TotalWin.text = Singleton<StringFormatter>.Default.FormatMoney(balance, true);
        }

        public override void OnDismissDialog()
        {
            var moneyManager = Resolve<IMoneyManager>();
            // The win reaches the balance only when the dialog closes, not when it opens.
            moneyManager.AddToBalance(_freeSpinsPayload.TotalWin);
            Publish(new ExperienceSyncPayload(true));
            Publish(new MoneySyncPayload(true));
            Publish(new UpdateButtonsStatePayload(true));
            Publish(new RateUsCheckPayload());
            // Runs last, after the balance and sync payloads. It returns at once if the toggle is
            // unchecked.
            SendShareAction();
        }

        private void SetFreeSpinsNum(int spinsNum)
        {
            FreeSpinsNum.text = spinsNum.ToString(CultureInfo.InvariantCulture);
        }

        private void InitShareButton()
        {
            // The toggle command is kept because its Checked state is read again when the dialog
            // closes.
            _shareButtonCommand = (ToggleButtonCommand)ShareButton.CreateToggleButtonCommand(OnShareButton, SceneTextureContainers.GenericAssets2, true);

            var accountManager = Resolve<IAccountManager>();

            if (accountManager.SocialManager.IsSocialFeatureAvailable())
            {
                // With social features available, sharing starts out opted in.
                _shareButtonCommand.Checked = true;
            }
            else
            {
                // Without social features the toggle is made inactive, and its Checked state is
                // never set to true here.
                _shareButtonCommand.IsActive = false;
            }
        }

        private void OnShareButton()
        {
            _shareButtonCommand.Checked = !_shareButtonCommand.Checked;
        }

        private void SendShareAction()
        {
            if (!_shareButtonCommand.Checked) return;

            var accountManager = Resolve<IAccountManager>();
            var accessToken = accountManager.SocialManager.GetAccessToken();
            // TotalWin is passed as an int and the machine id goes with it. Both remaining slots
            // are passed as null.
            var shareData = new ShareActionData(ShareAction.FreeSpins, accessToken, (int)_freeSpinsPayload.TotalWin, null, _freeSpinsPayload.MachineId, null);
            shareData.DialogTrigger = "Free Spins End";
            shareData.TriggerAction = "Dismiss Dialog";
            accountManager.SocialManager.ShareUserActivity(shareData);
        }
    }
}
