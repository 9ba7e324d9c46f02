/*
 * Shows the result of a finished bonus round: the user's bet, the win as a multiple of that bet,
 * and the total win counted up from zero. A MoneyCounter does the counting and reports each step
 * through its ResultUpdate event. Other buttons are disabled while the dialog is open and
 * re-enabled when it is dismissed. On dismissal the dialog stops the bonus-end sound, shares the
 * win if the share toggle is checked, and publishes a transition back marked as coming from the
 * bonus end.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using BRIRENEX.Common.EventArguments;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;

namespace cyreno.SlotsClub.Assets.Dialogs.BonusEnd.Scripts
{
    public class BonusLevelEndDialog : BaseDismissibleDialog
    {
        #region Constants

        private const string EndBonusMaterialPath = "bonus_end_dialog";
        private const float AnimationTime = 1;

        #endregion

        #region Editor Variables

        public GameObject ContinueButton;
        public GameObject ShareButton;
        public BitMapLabel BonusWon;
        public BitMapLabel UserBet;
        public BitMapLabel TotalWon;

        #endregion

        #region Private Fields

        private MoneyCounter _moneyCounter;
        private EndBonusOpenDialogPayload _bonusLevelEndPayload;
        private ToggleButtonCommand _shareButtonCommand;

        #endregion

        protected override void Awake()
        {
            base.Awake();

            // The counter is added here, before OnEnable runs, so the ResultUpdate subscription
            // there has an object to attach to. The share button is set up at the same point.
            _moneyCounter = gameObject.AddComponent<MoneyCounter>();
            InitShareButton();
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Subscribing in OnEnable and removing in OnDisable keeps the handler attached only while
        /// the dialog is active.
        /// </summary>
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
            _bonusLevelEndPayload = (EndBonusOpenDialogPayload)openDialogPayload;

            UserBet.text = Singleton<StringFormatter>.Default.FormatMoney(_bonusLevelEndPayload.UserBet, true);

            long totalWon = _bonusLevelEndPayload.TotalBonusWon;
            // Counts from 0 up to the total over AnimationTime with linear easing, passing the
            // general_money_up name. Each step reaches the TotalWon label through the handler
            // below.
            _moneyCounter.StartCounting(0, totalWon, AnimationTime, EasingFunctionType.Linear, true, "general_money_up");

            // Shows the win divided by the bet: for example, 5000 won on a bet of 100 shows 50. It
            // is formatted with false, where the bet and the total use true.
            BonusWon.text = Singleton<StringFormatter>.Default.FormatMoney(totalWon / _bonusLevelEndPayload.UserBet, false);

            LoadDialogBackground(_bonusLevelEndPayload.MachineId, EndBonusMaterialPath);
            ContinueButton.CreateGenericButtonCommand(DismissDialog, SceneTextureContainers.DialogButton);
        }

        void _moneyCounter_ResultUpdate(object sender, GenericEventArgs<long> e)
        {
            long totalWon = e.Argument;
            TotalWon.text = Singleton<StringFormatter>.Default.FormatMoney(totalWon, true);
        }

        /// <summary>
        /// Other buttons are disabled while this dialog is up and re-enabled in
        /// BeforeDismissDialog.
        /// </summary>
        public override void BeforeDialogOpen()
        {
            base.BeforeDialogOpen();
            this.Publish(new UpdateButtonsStatePayload(isEnabled: false));
        }

        public override void BeforeDismissDialog()
        {
            base.BeforeDismissDialog();
            this.Publish(new UpdateButtonsStatePayload(isEnabled: true));
        }

        /// <summary>
        /// Stops the bonus_end sound with a fade of 500, sends the share if it was chosen, then
        /// goes back with a progress-bar loader. IsFromBonusEnd marks where the transition came
        /// from.
        /// </summary>
        public override void OnDismissDialog()
        {
            this.Publish(new SlotMachinePlaySoundPayload("bonus_end", isPlaySound: false, isLoop: false, fadeMillis: 500));
            SendShareAction();
            this.Publish(new TransitionBackPayload(LoaderType.ProgressBar, isWithFade: true) { IsFromBonusEnd = true });
        }

        #region Share button methods

        /// <summary>
        /// When the social feature is available, the toggle starts checked, so sharing is on by
        /// default. Otherwise the button is made inactive and its checked state is left as the
        /// command created it.
        /// </summary>
        private void InitShareButton()
        {
            _shareButtonCommand = (ToggleButtonCommand)ShareButton.CreateToggleButtonCommand(OnShareButton, SceneTextureContainers.GenericAssets2);
            var accountManager = this.Resolve<IAccountManager>();
            bool isSocialFeatureAvailable = accountManager.SocialManager.IsSocialFeatureAvailable();

            if (isSocialFeatureAvailable)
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
            _shareButtonCommand.Checked = !_shareButtonCommand.Checked;
        }

        private void SendShareAction()
        {
            if (!_shareButtonCommand.Checked)
                return;

            var accountManager = this.Resolve<IAccountManager>();
            string accessToken = accountManager.SocialManager.GetAccessToken();

            // Shares the bonus win for this machine with the social access token, tagged with the
            // dialog and the action that triggered it.
            var shareActionData = new ShareActionData(
                ShareAction.BonusLevel,
                accessToken,
                (int)_bonusLevelEndPayload.TotalBonusWon,
                slotMachineId: _bonusLevelEndPayload.MachineId)
            {
                DialogTrigger = "Bonus Level End",
                TriggerAction = "Dismiss Dialog",
            };

            accountManager.SocialManager.ShareUserActivity(shareActionData);
        }

        #endregion

    }
}
