/*
 * Asks whether to leave the game. Yes logs the choice and quits the application; No dismisses the
 * dialog. Opening and dismissing are both written to the trace log.
 */
using UnityEngine;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Logger.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Assets.Dialogs.ExitGame.Scripts
{
	public class ExitGameDialog : BaseDismissibleDialog
	{
		public Collider YesButton;
		public Collider NoButton;

		/// <summary>
		/// The buttons are wired in Awake rather than Initialize, since this dialog takes no data
		/// from its payload.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

            YesButton.gameObject.CreateGenericButtonCommand(OnYesButton, SceneTextureContainers.Lobby);
            NoButton.gameObject.CreateGenericButtonCommand(OnNoButton, SceneTextureContainers.Lobby);

            LogHelper.Log(LogOperationType.Trace, "Player opened exit game dialog", LogTarget.Console | LogTarget.File);
		}

        private void OnYesButton()
        {
            LogHelper.Log(LogOperationType.Trace, "Player pressed YES in exit game dialog", LogTarget.Console | LogTarget.File);
            // Application.Quit has no effect when running inside the Unity editor.
            Application.Quit();
        }

        private void OnNoButton()
        {
            DismissDialog();
        }

        /// <summary>
        /// The payload is ignored, so the dialog looks the same whatever opened it.
        /// </summary>
        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
        }

        public override void OnDismissDialog()
        {
            LogHelper.Log(LogOperationType.Trace, "Player dismissed the exit game dialog", LogTarget.Console | LogTarget.File);
        }
	}
}
