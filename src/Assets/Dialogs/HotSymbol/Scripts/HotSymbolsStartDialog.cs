/*
 * Dismissible dialog that shows the hot symbol's icon when the feature begins. Its start button
 * only dismisses the dialog. HotSymbolStartedPayload is published from BeforeDismissDialog, so it
 * is tied to the dialog being dismissed rather than to the button press itself. Initialize
 * requires a StartHotSymbolsOpenDialogPayload, and the icon is resolved through a SpinManager in
 * the scene.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HotSymbolsDialogs;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.HotSymbol.Scripts
{
	public class HotSymbolsStartDialog : BaseDismissibleDialog
	{
		public SpriteRenderer Icon;
		public Collider StartButton;

		protected override void Awake()
		{
			base.Awake();
			StartButton.gameObject.CreateGenericButtonCommand(OnStartButton, SceneTextureContainers.DialogButton);
		}

		protected override void Start()
		{
			base.Start();
			Publish(new GeneralPlaySoundPayload("win_hot_symbols_dialog"));
		}

		public override void Initialize(BaseOpenDialogPayload openDialogPayload)
		{
			var startHotSymbolsOpenDialogPayload = (StartHotSymbolsOpenDialogPayload)openDialogPayload;
			var spinManager = FindObjectOfType<SpinManager>();
			var iconSprite = spinManager.IconsSpritesByName(startHotSymbolsOpenDialogPayload.HotSymbolIconName);
			Icon.sprite = iconSprite;
		}

		private void OnStartButton()
		{
			DismissDialog();
		}

		/// <summary>
		/// The base step runs first, then the started notice goes out with false as its argument.
		/// </summary>
		public override void BeforeDismissDialog()
		{
			base.BeforeDismissDialog();
			Publish(new HotSymbolStartedPayload(false));
		}

		public override void OnDismissDialog()
		{
		}
	}
}
