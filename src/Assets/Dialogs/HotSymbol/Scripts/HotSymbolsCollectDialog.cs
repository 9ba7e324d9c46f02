/*
 * Announces a hot symbols bonus, showing the amount and the symbol's icon, and sends the collect
 * request when the player accepts. Initialize requires a CollectHotSymbolsOpenDialogPayload; any
 * other payload type throws on the cast. The start sound plays in Start, and the collect button is
 * wired up in Initialize.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HotSymbolsDialogs;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.HotSymbol.Scripts
{
	public class HotSymbolsCollectDialog : BaseDialog
	{
		public SpriteRenderer Icon;
		public BitMapLabel BonusAmountLabel;
		public Collider CollectButton;

		protected override void Start()
		{
			base.Start();
			Publish(new GeneralPlaySoundPayload("hot_symbols_collect_dialog"));
		}

		public override void Initialize(BaseOpenDialogPayload openDialogPayload)
		{
			var collectHotSymbolsOpenDialogPayload = (CollectHotSymbolsOpenDialogPayload)openDialogPayload;
			CollectButton.gameObject.CreateGenericButtonCommand(OnCollectBonusButton, SceneTextureContainers.DialogButton);
			BonusAmountLabel.text = Singleton<StringFormatter>.Default.FormatMoney(collectHotSymbolsOpenDialogPayload.BonusAmount);
			// The icon sprite is looked up by name through a SpinManager found in the scene, so
			// one must be present when the dialog initializes.
			var spinManager = FindObjectOfType<SpinManager>();
			var iconSprite = spinManager.IconsSpritesByName(collectHotSymbolsOpenDialogPayload.IconName);
			Icon.sprite = iconSprite;
		}

		private void OnCollectBonusButton()
		{
			// The dialog closes before the loader appears and the collect command for the current
			// machine is sent; handling the response is left to other listeners.
			DismissDialog();
			Publish(new ShowLoaderPayload(LoaderType.Boxes, true, true));

			var gameManager = Resolve<IGameManager>();
			HotSymbolsNetCommand.CollectHotSymbols(gameManager.CurrentMachineId);
		}

		public override void OnDismissDialog()
		{
		}
	}
}
