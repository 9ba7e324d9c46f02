/*
 * Announces a bonus round. Initialize plays the enter_bonus sound, loads the machine's bonus-start
 * background and wires the play button to dismiss. Dismissing publishes the move into the bonus
 * level, using the machine and bonus total saved during Initialize.
 */
using UnityEngine;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;

namespace cyreno.SlotsClub.Assets.Dialogs.BonusStart.Scripts
{
    public class BonusLevelStartDialog : BaseDialog
    {
        private const string StartBonusMaterialPath = "bonus_start_dialog";

        public GameObject PlayBonusButton;

        private int _machineId;

        private long _totalBonusWin;

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            // Set before anything else in Initialize. With this false, the dialog does not ask the
            // base class to update button states when it is destroyed.
            UpdateButtonsStateOnDestroy = false;

            var startBonusOpenDialogPayload = (StartBonusOpenDialogPayload)openDialogPayload;

            this.Publish(new SlotMachinePlaySoundPayload("enter_bonus", isPlaySound: true, isLoop: false, fadeMillis: 0));

            // The machine id comes from the game manager's current machine, not from the payload;
            // only the bonus total is read from the payload.
            _machineId = this.Resolve<IGameManager>().CurrentMachineId;
            _totalBonusWin = startBonusOpenDialogPayload.TotalBonus;

            LoadDialogBackground(_machineId, StartBonusMaterialPath);
            PlayBonusButton.CreateGenericButtonCommand(DismissDialog, SceneTextureContainers.DialogButton);
        }

        public override void OnDismissDialog()
        {
            this.Publish(new TransitionToBonusLevelPayload(_machineId, _totalBonusWin, LoaderType.ProgressBar, true));
        }
    }
}
