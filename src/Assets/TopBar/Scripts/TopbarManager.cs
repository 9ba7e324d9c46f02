/*
 * Keeps the top bar in step with game events by subscribing to payloads for money, experience,
 * level, rank, visibility, button state and spin stop, and updating the money bar, experience bar
 * and buttons from them. The back, menu and buy buttons are bound to commands in Awake, and
 * presses become published payloads that open dialogs, request a back transition or start a
 * purchase. The buy button can be swapped for an object carried by a payload and later restored,
 * with the replaced button and its command held in fields meanwhile. Enabling and disabling
 * buttons goes through one helper that skips objects inactive in the hierarchy.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.InputPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.TopBar.Scripts
{
    public class TopBarManager : ManagerBase
    {
        public GameObject BackButton;
        public GameObject BuyButton;
        public GameObject MenuButton;
        public ExperienceBar ExperienceBar;
        public MoneyBar MoneyBar;
        public FacebookFeaturesIcon FacebookFeaturesIcon;
        public GameObject TopBarContainer;

        /// <summary>
        /// Buy button and command in place before the last swap. Both stay null until a change
        /// payload arrives, and restore does nothing while either is null.
        /// </summary>
        private GameObject _originalBuyButton;
        private IDelegateCommand _originalBuyButtonCommand;
        private IDelegateCommand _backButtonCommand;
        private IDelegateCommand _menuButtonCommand;
        private IDelegateCommand _buyButtonCommand;

        /// <summary>
        /// Adds one handler per payload type after the base class's registrations.
        /// </summary>
        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<MoneyUpdatedPayload>(OnMoneyUpdate);
            Subscribe<ExperienceUpdatedTopBarPayload>(OnExperienceUpdate);
            Subscribe<ChangeVisibilityTopBarPayload>(OnChangeVisibility);
            Subscribe<ChangeBackBtnStateTopBarPayload>(OnBackBtnStateChange);
            Subscribe<StartSpinningSlotPayload>(OnSpinStarted);
            Subscribe<OnSpinStoppedSlotPayload>(OnSpinStopped);
            Subscribe<TopBarLevelUpPayload>(OnLevelUp);
            Subscribe<UpdateButtonsStatePayload>(OnEnableAllButtons);
            Subscribe<LoginResponsePayload>(OnLoginReponse);
            Subscribe<HardwareInputPayload>(OnHardwareInput);
            Subscribe<UserPictureUpdatedPayload>(OnUserPictureUpdatedEvent);
            Subscribe<TopBarBuyButtonChangePayload>(OnTopBarBuyButtonChangePayload);
            Subscribe<TopBarRestoreBuyButtonPayload>(OnTopBarRestoreBuyButtonPayload);
            Subscribe<RankStatusObj>(OnRankStatusObjReceived);
        }

        /// <summary>
        /// Any hardware input payload counts as a back press. It acts only while the back button is
        /// active in the hierarchy and its command is both active and enabled, so a hidden or
        /// disabled back button is respected. It reads _backButtonCommand, which is set in Awake.
        /// </summary>
        private void OnHardwareInput(HardwareInputPayload hardwareInputPayload)
        {
            if (BackButton.activeInHierarchy && _backButtonCommand.IsActive && _backButtonCommand.IsEnabled)
            {
                OnBackButtonPressed();
            }
        }

        /// <summary>
        /// Commands are built here so they exist before Start. The hardware input, spin stop and
        /// button state handlers dereference them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            CreateButtonCommands();
        }

        /// <summary>
        /// Shows the rank on the money bar at startup only if the user data's rank status is
        /// already initialized. Otherwise the money bar is left alone until a RankStatusObj payload
        /// arrives.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            IUserData userData = Resolve<IUserData>();
            if (!userData.RankStatus.IsInitialized)
                return;
            MoneyBar.UpdateMcCoin(userData.RankStatus.Rank);
        }

        /// <summary>
        /// Each command binds its button object to the matching press handler, and all three use
        /// the TopBar texture container.
        /// </summary>
        private void CreateButtonCommands()
        {
            _backButtonCommand = BackButton.CreateButtonCommand(OnBackButtonPressed, SceneTextureContainers.TopBar);
            _menuButtonCommand = MenuButton.CreateButtonCommand(OnMenuButton, SceneTextureContainers.TopBar);
            _buyButtonCommand = BuyButton.CreateButtonCommand(OnBuyButton, SceneTextureContainers.TopBar);
        }

        private void OnMoneyUpdate(MoneyUpdatedPayload moneyUpdatedTopBarPayload)
        {
            MoneyBar.SetNewMoneyValue(moneyUpdatedTopBarPayload.NewMoneyAmount, moneyUpdatedTopBarPayload.IsWithAnimation);
        }

        private void OnExperienceUpdate(ExperienceUpdatedTopBarPayload experienceUpdatedTopBarPayload)
        {
            ExperienceBar.UpdateExperience(experienceUpdatedTopBarPayload.NewExperinceAmount, experienceUpdatedTopBarPayload.IsWithAnimation);
        }

        private void OnChangeVisibility(ChangeVisibilityTopBarPayload changeVisibilityTopBarPayload)
        {
            TopBarContainer.SetActive(changeVisibilityTopBarPayload.IsVisible);
        }

        /// <summary>
        /// Only Normal and Disabled are handled, and any other state leaves the back button as it
        /// is. Disabled hides the button instead of only disabling its command.
        /// </summary>
        private void OnBackBtnStateChange(ChangeBackBtnStateTopBarPayload changeBackBtnStateTopBarPayload)
        {
            switch (changeBackBtnStateTopBarPayload.State)
            {
                case ButtonState.Normal:
                    SetBackButtonVisibility(true);
                    break;
                case ButtonState.Disabled:
                    SetBackButtonVisibility(false);
                    break;
            }
        }

        /// <summary>
        /// The back button and the features icon are shown in turn: showing one hides the other.
        /// </summary>
        private void SetBackButtonVisibility(bool isVisible)
        {
            BackButton.SetActive(isVisible);
            FacebookFeaturesIcon.gameObject.SetActive(!isVisible);
        }

        private void OnBackButtonPressed()
        {
            Publish(new TransitionBackPayload(LoaderType.Particle, true));
        }

        private void OnMenuButton()
        {
            Publish<BaseOpenDialogPayload>(new MenuOpenDialogPayload(DialogPriority.High));
        }

        /// <summary>
        /// Both trigger fields are written to the metrics data before the buy payload is published,
        /// so they are already set when subscribers handle it.
        /// </summary>
        private void OnBuyButton()
        {
            IMetricsData metricsData = Resolve<IMetricsData>();
            metricsData.BuyDialogTrigger = "Top Bar Buy Button";
            metricsData.BuyDialogInitialTrigger = "Top Bar Buy Button";
            Publish(new BuyButtonPayload());
        }

        private void OnSpinStarted(StartSpinningSlotPayload startSpinningSlotPayload)
        {
        }

        /// <summary>
        /// Re-enables the back button's command after a spin stops, but only if the button is
        /// active in the hierarchy.
        /// </summary>
        private void OnSpinStopped(OnSpinStoppedSlotPayload stoppedSlotPayload)
        {
            EnableButton(BackButton, _backButtonCommand, true);
        }

        private void OnLevelUp(TopBarLevelUpPayload topBarLevelUpPayload)
        {
            ExperienceBar.UpdateLevel(topBarLevelUpPayload.NewLevel);
        }

        /// <summary>
        /// Applies one enabled flag to all three buttons. Buttons inactive in the hierarchy are
        /// skipped and keep their earlier command state.
        /// </summary>
        private void OnEnableAllButtons(UpdateButtonsStatePayload updateButtonsStatePayload)
        {
            EnableButton(BuyButton, _buyButtonCommand, updateButtonsStatePayload.IsEnabled);
            EnableButton(BackButton, _backButtonCommand, updateButtonsStatePayload.IsEnabled);
            EnableButton(MenuButton, _menuButtonCommand, updateButtonsStatePayload.IsEnabled);
        }

        /// <summary>
        /// A failed login leaves both bars unchanged.
        /// </summary>
        private void OnLoginReponse(LoginResponsePayload loginReponsePayload)
        {
            if (loginReponsePayload.IsLoginOk)
            {
                ExperienceBar.UpdateData();
                MoneyBar.UpdateData();
            }
        }

        private void OnUserPictureUpdatedEvent(UserPictureUpdatedPayload userPictureUpdatedPayload)
        {
        }

        /// <summary>
        /// Swaps in the payload's button, which takes the old button's parent and local position
        /// but half its local scale. For example, an old scale of (2, 2, 1) gives (1, 1, 0.5). The
        /// old button is hidden rather than destroyed, and its command is kept for restoring. The
        /// new command comes from CreateEditorButtonCommand instead of CreateButtonCommand.
        /// </summary>
        private void OnTopBarBuyButtonChangePayload(TopBarBuyButtonChangePayload topBarBuyButtonChangePayload)
        {
            Transform parent = BuyButton.transform.parent;
            Vector3 buyButtonLocalPosition = BuyButton.transform.localPosition;
            Vector3 buyButtonLocalScale  = BuyButton.transform.localScale/2f;

            _originalBuyButton = BuyButton;
            _originalBuyButtonCommand = _buyButtonCommand;

            BuyButton.SetActive(false);
            BuyButton = topBarBuyButtonChangePayload.NewBuyButton;
            BuyButton.transform.parent = parent;
            BuyButton.transform.localPosition = buyButtonLocalPosition;
            BuyButton.transform.localScale = buyButtonLocalScale;
            _buyButtonCommand = BuyButton.CreateEditorButtonCommand(OnBuyButton);
            BuyButton.SetActive(true);
        }

        /// <summary>
        /// Hides the current buy button, then reactivates the saved one together with its saved
        /// command.
        /// </summary>
        private void OnTopBarRestoreBuyButtonPayload(TopBarRestoreBuyButtonPayload topBarRestoreBuyButtonPayload)
        {
            if (_originalBuyButton == null || _originalBuyButtonCommand == null) return;

            BuyButton.SetActive(false);
            BuyButton = _originalBuyButton;
            _buyButtonCommand = _originalBuyButtonCommand;
            BuyButton.SetActive(true);
        }

        private void OnRankStatusObjReceived(RankStatusObj rankStatus)
        {
            if (!rankStatus.IsInitialized)
                return;
            MoneyBar.UpdateMcCoin(rankStatus.Rank);
        }

        /// <summary>
        /// Changes only the command's IsEnabled flag, not the object's active state. When the
        /// object is inactive in the hierarchy, the call has no effect.
        /// </summary>
        private void EnableButton(GameObject buttonObj, IDelegateCommand buttonCommand, bool isEnabled)
        {
            if (buttonObj.activeInHierarchy)
            {
                buttonCommand.IsEnabled = isEnabled;
            }
        }

        /// <summary>
        /// Opens the member card dialog at Normal priority, while the menu button opens its dialog
        /// at High.
        /// </summary>
        public void OnMcCoinPressed()
        {
            Publish<BaseOpenDialogPayload>(new MemberCardOpenDialogPayload(DialogPriority.Normal));
        }
    }
}
