/*
 * Shows the hot symbols bonus won so far, formatted as money, and closes when Continue is pressed.
 * Initialize requires a StatusHotSymbolsOpenDialogPayload, and any other payload type throws on
 * the cast.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HotSymbolsDialogs;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.HotSymbol.Scripts
{
	public class HotSymbolsStatusDialog : BaseDialog
	{
		public BitMapLabel BonusLabel;
		public Collider ContinueButton;

		protected override void Awake()
		{
			base.Awake();
			// DismissDialog is bound directly as the button action, so Continue does nothing
			// beyond closing the dialog.
			ContinueButton.gameObject.CreateGenericButtonCommand(DismissDialog, SceneTextureContainers.DialogButton);
		}

		public override void Initialize(BaseOpenDialogPayload openDialogPayload)
		{
			var statusHotSymbolsOpenDialogPayload = (StatusHotSymbolsOpenDialogPayload)openDialogPayload;
			var bonus = statusHotSymbolsOpenDialogPayload.Bonus;
			var formatMoney = Singleton<StringFormatter>.Default.FormatMoney(bonus);
			BonusLabel.text = formatMoney;
		}

		public override void OnDismissDialog()
		{
		}
	}
}
