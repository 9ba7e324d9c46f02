/*
 * Dialog announcing a newly released machine, with a play-now button. Initialize reads the machine
 * id and name from the open payload and sets the icon, dismissing at once if the id has no slot
 * machine config. Play now tells the server the dialog was seen with entry, sends metrics, stores
 * TrialPlayData in the user state and moves to the slot. It sets _playButtonPressed before
 * dismissing so that OnDismissDialog skips its own handling. Any other dismissal reports the
 * dialog as seen without entry and sends a Dialog Close metric.
 */
using System;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Data;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.NewMachineUploaded.Scripts
{
    /// <summary>
    /// New Machine Uploaded Dialog
    /// </summary>
    public class NewMachineUploadedDialog : BaseDismissibleDialog
    {
        private int _machineId;
        private string _machineName;

        [SerializeField]
        private GameObject _slotIcon;
        [SerializeField]
        private GameObject _playNowButton;

        /// <summary>
        /// Keeps OnDismissDialog from sending a second seen notice and a Dialog Close metric after
        /// play now has already sent its own.
        /// </summary>
        private bool _playButtonPressed;

        protected override void Awake()
        {
            base.Awake();
            _playNowButton.CreateGenericButtonCommand(OnPlayNowButton, SceneTextureContainers.DialogButton);
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var message = (NewMachineAddedOpenDialogPayload)openDialogPayload;
            _machineId = message.MachineId;
            _machineName = message.MachineName;

            var configurationManager = Resolve<IConfigurationManager>();
            SlotMachine machineConfig = configurationManager.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(_machineId); 
            // An unknown machine id dismisses the dialog without setting the icon.
            if (machineConfig == null)
            {
                DismissDialog();
                return;
            }
            
            Sprite spr = AtlasManager.GetSlotIconByName(machineConfig.SlotInternalName);
            SpriteRenderer slotIconSpriteRenderer = _slotIcon.GetComponent<SpriteRenderer>();
            slotIconSpriteRenderer.sprite = spr;
        }

        public override void OnDismissDialog()
        {
            if (_playButtonPressed)
            {
                return;
            }

            NotifyServerDialogHasBeenSeen(_machineId, false);
            HandleMetrics(_machineId, _machineName, false);
        }

        /// <summary>
        /// The server notice and metric come first, then the trial state, then the transition; the
        /// flag is set just before DismissDialog, so the dismissal sees it.
        /// </summary>
        private void OnPlayNowButton()
        {
            NotifyServerDialogHasBeenSeen(_machineId, true);
            HandleMetrics(_machineId, _machineName, true);
            AddTrialPlayingStateInUserDataStateDictionary(_machineId);           
            TransitToSlot(_machineId);

            _playButtonPressed = true;
            DismissDialog();
        }

        private void HandleMetrics(int machineId, string machineName, bool enteredToPlay)
        {
            try
            {
                IMetricsData metricsData = Resolve<IMetricsData>();
                metricsData.NewMachineName = machineName;
                metricsData.ReasonForNewMachine = "New Machine Release";
                metricsData.InteractionChoice = enteredToPlay ? "Enter Machine" : "Dialog Close";
                metricsData.SendNewMachineMetric();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(LogOperationType.ServerRequest, "There was an exception trying to send new machine uploaded metrics data", ex, LogTarget.Console | LogTarget.File);
                // The exception is logged and rethrown to the caller; in OnPlayNowButton this
                // stops the steps after the call, so the trial state is not stored and no
                // transition is published.
                throw;
            }
        }

        /// <summary>
        /// Inserts or overwrites the single TrialPlayData entry with this dialog's machine id and
        /// name; KeepPlayingUploadedDialog removes that entry when a trial ends.
        /// </summary>
        private void AddTrialPlayingStateInUserDataStateDictionary(int machineId)
        {
            var userData = Resolve<IUserData>();
            var trialPlayData = new TrialPlayData(_machineId, _machineName);
            if (!userData.StateDictionary.ContainsKey("TrialPlayData"))
            {
                userData.StateDictionary.Add("TrialPlayData", trialPlayData);
            }
            else {
                userData.StateDictionary["TrialPlayData"] = trialPlayData;
            }
        }

        /// <summary>
        /// Sends the machine-clicked metric, clears queued normal-priority dialogs and publishes
        /// the slot transition with a particle loader.
        /// </summary>
        private void TransitToSlot(int machineId)
        {
            HandleMetrics();
            this.Publish(new ClearAllDialogInQueuePayload(DialogPriority.Normal));
            this.Publish(new TransitionToSlotPayload(_machineId, LoaderType.Particle, true));
        }

        /// <summary>
        /// Unlike the three-argument overload, this one logs and swallows exceptions, so a failed
        /// lookup or send does not block the transition.
        /// </summary>
        private void HandleMetrics()
        {
            try
            {
                var lobbyData = Resolve<ILobbyData>();
                var machineConfig = lobbyData.GetMachineById(_machineId);

                var metricsData = Resolve<IMetricsData>();
                metricsData.MachineClickedIsFeatured = false;
                metricsData.MachineClickedTrigger = "New Machine Uploaded Dialog";
                metricsData.MachineClickedName = machineConfig.MachineType;
                metricsData.MachineClickedUnlockLevel = machineConfig.UnlockedLevel;

                metricsData.SendMachineClickedMetric();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(LogOperationType.Trace, "Exception at sending metrics data", ex, LogTarget.Console | LogTarget.File);
            }
        }

        /// <summary>
        /// The bool tells the server whether the player entered the machine from this dialog.
        /// </summary>
        private void NotifyServerDialogHasBeenSeen(int machineId, bool enteredToPlay)
        {
            NewMachineAddedNetCommand.SendNewMachineAddedDialogSeen(machineId, enteredToPlay);
        }
    }
}
