/*
 * Shows a jackpot win whose displayed amount counts up from 0 to the won amount over one second.
 * The background image is chosen by jackpot kind. A share toggle starts checked when the social
 * feature is available and is made inactive otherwise. Dismissing syncs user money and experience,
 * shares the win if the toggle is checked, then announces that the spin stop animation has ended.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.EventArguments;

namespace cyreno.SlotsClub.Assets.Dialogs.Jackpot.Scripts
{
    public class JackpotDialog : BaseDialog
    {
        private const string JackpotImagePath = "jackpot_dialog";
        /// <summary>
        /// Duration of the count-up in seconds, passed to the MoneyCounter.
        /// </summary>
        private const float AnimationTime = 1; //s

        public GameObject ContinueButton;
        public GameObject ShareButton;
        public BitMapLabel TotalWon;

        private MoneyCounter _moneyCounter;
        private ToggleButtonCommand _shareButtonCommand;
        private long _totalWonValue;
        private string _jackpotKind;

        public JackpotDialog()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            // The counter is created here because OnEnable attaches to its ResultUpdate event.
            _moneyCounter = gameObject.AddComponent<MoneyCounter>();
            InitShareButton();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Attached on enable and detached on disable, so one handler stays registered while
            // the dialog is active.
            _moneyCounter.ResultUpdate += _moneyCounter_ResultUpdate;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _moneyCounter.ResultUpdate -= _moneyCounter_ResultUpdate;
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            // The cast assumes a JackpotOpenDialogPayload; the kind is stored for the share
            // action's DialogTrigger.
            var jackpotDialogPayload = (JackpotOpenDialogPayload)openDialogPayload;
            _jackpotKind = jackpotDialogPayload.JackpotKind;
            _totalWonValue = jackpotDialogPayload.JackpotAmount;
            // Starts from 0 and each ResultUpdate sets the label, so the label climbs to the won
            // amount.
            _moneyCounter.StartCounting(0, _totalWonValue, AnimationTime, EasingFunctionType.Linear, true, "general_money_up");

            ContinueButton.gameObject.CreateGenericButtonCommand(DismissDialog, SceneTextureContainers.DialogButton);
            var imageName = JackpotImagePath;
            // A non-empty kind K loads "K_jackpot_dialog"; a null or empty kind keeps
            // "jackpot_dialog".
            if (!jackpotDialogPayload.JackpotKind.IsNullOrEmpty())
            {
                imageName = jackpotDialogPayload.JackpotKind + "_jackpot_dialog";
            }
            LoadDialogBackground(jackpotDialogPayload.MachineId, imageName);
        }

        /// <summary>
        /// Formats each intermediate counter value as money for the total label.
        /// </summary>
        private void _moneyCounter_ResultUpdate(object sender, GenericEventArgs<long> e)
        {
            long currentMoneyValue = e.Argument;
            TotalWon.text = Singleton<StringFormatter>.Default.FormatMoney(currentMoneyValue);
        }

        public override void OnDismissDialog()
        {
            var userData = Resolve<IUserData>();
            // User data is synced before the money and experience sync payloads go out.
            userData.SyncUserDataWithCurrency();

            Publish(new MoneySyncPayload(true));
            Publish(new ExperienceSyncPayload(true));

            // Sharing comes before SpinStopAnimationEndedPayload, which is published last.
            SendShareAction();
            Publish(new SpinStopAnimationEndedPayload(true));
        }

        private void InitShareButton()
        {
            _shareButtonCommand = (ToggleButtonCommand)ShareButton.CreateToggleButtonCommand(OnShareButton, SceneTextureContainers.GenericAssets2);
            var accountManager = Resolve<IAccountManager>();
            // Without the social feature the toggle is not checked here, and it is made inactive.
            var isSocialDataAvailable = accountManager.SocialManager.IsSocialFeatureAvailable();
            if (isSocialDataAvailable)
            {
                _shareButtonCommand.Checked = true;
            }
            else
            {
                _shareButtonCommand.IsActive = false;
            }
        }

        private void OnShareButton()
        {
            // Each press flips the toggle; only its state at dismiss time decides whether sharing
            // happens.
            _shareButtonCommand.Checked = !_shareButtonCommand.Checked;
        }

        private void SendShareAction()
        {
            // An unchecked toggle skips sharing entirely, with no token or machine lookup.
            if (!_shareButtonCommand.Checked)
            {
                return;
            }

            var account = Resolve<IAccountManager>();
            var gameManager = Resolve<IGameManager>();
            int machineId = gameManager.CurrentMachineId;
            var token = account.SocialManager.GetAccessToken();

            // The share carries the jackpot kind as its trigger and the current machine id.
            var shareActionData = new ShareActionData(
                ShareAction.Jackpot,
                token,
                (int)_totalWonValue,
                slotMachineId: machineId)
            {
                DialogTrigger = _jackpotKind,
                TriggerAction = "Dismiss Dialog"
            };
            account.SocialManager.ShareUserActivity(shareActionData);
        }
    }
}
