/*
 * Dialog for a machine unlocked by a level-up: it shows the machine's icon, lets the player enter
 * it or close, and can share the unlock. Initialize takes the machine id and a pending level-up
 * animation payload from the open payload, then finds the icon by the machine's internal name.
 * Play hands the animation payload to the game manager, clears queued normal-priority dialogs and
 * moves to the slot, while not-now publishes the animation payload directly. Every dismissal runs
 * SendShareAction, which shares only while the share toggle is checked, and both buttons send a
 * new-machine metric tagged with the choice.
 */
using System;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using UnityEngine;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Assets.Dialogs.NewMachine.Scripts
{
    /// <summary>
    /// Welcome New Machine Dialog
    /// </summary>
    public class NewMachineDialog : BaseDialog
    {
        /// <summary>
        /// Scene objects for the icon and buttons; Awake and Initialize dereference them, so all
        /// must be assigned.
        /// </summary>
        public GameObject SlotIcon;
        public GameObject PlayBtn;
        public GameObject NotNowBtn;
        public GameObject ShareButton;

        /// <summary>
        /// Set only in Initialize and read by the button handlers, both metrics and the share
        /// action.
        /// </summary>
        private int _machineId;
        private string _machineName;
        /// <summary>
        /// Level-up animation held back while the dialog is open; play passes it to the game
        /// manager and not-now publishes it.
        /// </summary>
        private PlayLevelUpAnimationPayload _playLevelUpAnimationPayload;
        private ToggleButtonCommand _shareButtonCommand;
        protected override void Awake()
        {
            base.Awake();

            NotNowBtn.CreateGenericButtonCommand(OnNotNowButton, SceneTextureContainers.DialogButton);
            PlayBtn.CreateGenericButtonCommand(OnPlayBtn, SceneTextureContainers.DialogButton);
            InitShareButton();
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            NewMachineOpenDialogPayload message = (NewMachineOpenDialogPayload)openDialogPayload;
            _machineId = message.MachineId;
            _playLevelUpAnimationPayload = message.PlayLevelUpAnimationPayload;

            var configurationManager = Resolve<IConfigurationManager>();
            // The internal name found here is used both as the metric's machine name and as the
            // key for the icon lookup.
            var machineConfig = configurationManager.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(_machineId);
            _machineName = machineConfig.SlotInternalName;
            Sprite spr = AtlasManager.GetSlotIconByName(machineConfig.SlotInternalName);
            SpriteRenderer slotIconSpriteRenderer = SlotIcon.GetComponent<SpriteRenderer>();
            slotIconSpriteRenderer.sprite = spr;
        }

        public override void OnDismissDialog()
        {
            this.SendShareAction();
        }

        /// <summary>
        /// The game manager gets the animation payload and its spin result is cleared before the
        /// slot transition is published. Queued normal-priority dialogs are cleared before the
        /// transition, and the new-machine metric is sent last, after dismissal.
        /// </summary>
        private void OnPlayBtn()
        {
            var gameManager = Resolve<IGameManager>();
            gameManager.PlayLevelUpAnimationPayload = this._playLevelUpAnimationPayload;
            gameManager.SpinResultObj = null;

            this.Publish(new CommonSoundActionPayload(CommonSoundActionEventType.StopAllSoundFx));
            this.Publish(new CommonSoundActionPayload(CommonSoundActionEventType.StopAllMusic));

            HandleMetrics();

            this.Publish(new ClearAllDialogInQueuePayload(DialogPriority.Normal));
            this.Publish(new TransitionToSlotPayload(this._machineId, LoaderType.ProgressBar, true));

            DismissDialog();

            HandleMetrics(true);
        }

        /// <summary>
        /// Sends the machine-clicked metric, using lobby data for the machine's type and unlock
        /// level; any exception is logged and swallowed, so OnPlayBtn goes on to the transition.
        /// </summary>
        private void HandleMetrics()
        {
            try
            {
                var metricsData = Resolve<IMetricsData>();
                metricsData.MachineClickedIsFeatured = false;
                metricsData.MachineClickedTrigger = "New Machine Dialog";

                var lobbyData = Resolve<ILobbyData>();
                var machineConfig = lobbyData.GetMachineById(_machineId);

                metricsData.MachineClickedName = machineConfig.MachineType;
                metricsData.MachineClickedUnlockLevel = machineConfig.UnlockedLevel;

                metricsData.SendMachineClickedMetric();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(LogOperationType.Trace, "Exception at sending metrics data", ex, LogTarget.Console | LogTarget.File);
            }
        }

        private void OnNotNowButton()
        {
            DismissDialog();
            // On this path the animation payload is published directly instead of going to the
            // game manager.
            this.Publish(this._playLevelUpAnimationPayload);
            HandleMetrics(false);
        }

        /// <summary>
        /// Sends the new-machine metric, recording Enter Machine for true and Dialog Close for
        /// false; failures are logged and swallowed.
        /// </summary>
        private void HandleMetrics(bool isPlayMachine)
        {
            try
            {
                IMetricsData metricsData = Resolve<IMetricsData>();
                metricsData.NewMachineName = this._machineName;
                metricsData.ReasonForNewMachine = "Machine Levelup Unlock";
                metricsData.InteractionChoice = isPlayMachine ? "Enter Machine" : "Dialog Close";
                metricsData.SendNewMachineMetric();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(
                    LogOperationType.ServerRequest, 
                    "There was an exception trying to send new machine metrics data",
                    ex, 
                    LogTarget.Console | LogTarget.File);
            }
        }

        /// <summary>
        /// Share starts checked when the social feature is available; otherwise the toggle is
        /// deactivated and Checked keeps its value from creation, which is what SendShareAction
        /// then reads.
        /// </summary>
        private void InitShareButton()
        {
            _shareButtonCommand = (ToggleButtonCommand)ButtonCommandExtentions.CreateToggleButtonCommand(
                ShareButton, 
                OnShareButton,
                SceneTextureContainers.GenericAssets2);

            var accountManager = Resolve<IAccountManager>();
            var isSocialAvailable = accountManager.SocialManager.IsSocialFeatureAvailable();

            if (isSocialAvailable)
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

        /// <summary>
        /// Shares the unlock through the social manager with the current access token, the machine
        /// id and the stored dialog trigger; when the toggle is unchecked it returns before
        /// resolving anything.
        /// </summary>
        private void SendShareAction()
        {
            if (!_shareButtonCommand.Checked)
            {
                return;
            }

            var metricsData = Resolve<IMetricsData>();
            var accountManager = Resolve<IAccountManager>();

            // send share action to server
            var accessToken = accountManager.SocialManager.GetAccessToken();

            var shareActionData = new ShareActionData(
                ShareAction.NewMachineUnlock,
                accessToken,
                slotMachineId: _machineId);

            shareActionData.DialogTrigger = metricsData.NewMachineDialogTrigger;
            shareActionData.TriggerAction = "Dismiss Dialog";

            accountManager.SocialManager.ShareUserActivity(shareActionData);
        }
    }
}
