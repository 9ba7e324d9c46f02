/*
 * Dialog offered during a trial play of an uploaded machine, asking whether to keep playing.
 * Initialize shows the machine name from the open payload and the icon found through the machine's
 * internal name. Continue sets a flag before dismissing. Every other dismissal clears the stored
 * trial state and moves back with a particle loader, so the outcome is decided in OnDismissDialog,
 * not in the button handlers.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.NewMachineUploaded.Scripts
{
    /// <summary>
    /// Keep Playing Trial Slot Dialog
    /// </summary>
    public class KeepPlayingUploadedDialog : BaseDismissibleDialog
    {
        private int _machineId;
        private string _machineName;

        [SerializeField]
        private GameObject _continueButton;
        [SerializeField]
        private GameObject _exitButton;
        [SerializeField]
        private GameObject _slotIcon;
        [SerializeField]
        private BitMapLabel _machineNameBitMapLabel;

        /// <summary>
        /// Set only by the continue button and read in OnDismissDialog; while false, any dismissal
        /// ends the trial.
        /// </summary>
        private bool _continueWasPressed;

        protected override void Awake()
        {
            base.Awake();
            _continueButton.CreateGenericButtonCommand(OnContinueButtonPressed, SceneTextureContainers.DialogButton);
            _exitButton.CreateGenericButtonCommand(OnExitButtonCommandPressed, SceneTextureContainers.DialogButton);
        }

        public override void OnDismissDialog()
        {
            // Exit leaves the flag false, so it ends the trial in the same way as any other
            // dismissal.
            if (!_continueWasPressed)
            {
                ResetTrialPlayData();
                GoBackToLobby();
            }
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var message = (KeepPlayingTrialSlotOpenDialogPayload)openDialogPayload;
            _machineId = message.MachineId;
            _machineName = message.MachineName;

            _machineNameBitMapLabel.text = _machineName;

            var configurationManager = Resolve<IConfigurationManager>();
            var machineConfig = configurationManager.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(_machineId);
            Sprite spr = AtlasManager.GetSlotIconByName(machineConfig.SlotInternalName);
            SpriteRenderer slotIconSpriteRenderer = _slotIcon.GetComponent<SpriteRenderer>();
            slotIconSpriteRenderer.sprite = spr;
        }

        private void OnContinueButtonPressed()
        {
            _continueWasPressed = true;
            DismissDialog();
        }

        private void OnExitButtonCommandPressed()
        {
            DismissDialog();
        }

        private void GoBackToLobby()
        {
            this.Publish(new TransitionBackPayload(LoaderType.Particle, true));
        }

        /// <summary>
        /// Removes the same TrialPlayData key that NewMachineUploadedDialog writes when a trial
        /// starts; with no entry, nothing changes.
        /// </summary>
        private void ResetTrialPlayData()
        {
            var userData = Resolve<IUserData>();
            if (userData.StateDictionary.ContainsKey("TrialPlayData"))
            {
                userData.StateDictionary.Remove("TrialPlayData");
            }
        }
    }
}
