/*
 * A tooltip that places itself under the scene object tagged ToolTipBet. It closes when the
 * bet-lines button is pressed, a spin starts, the scene changes, a dialog opens or a loader is
 * shown, and each of these events goes through DismissToolTip to the base shrink-and-destroy.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.ToolTips
{
    public class LevelUpToolTip : BaseToolTip
	{		
        protected override void Awake()
        {
            base.Awake();
            // FindGameObjectWithTag returns null when no object has the tag, so the scene needs a
            // ToolTipBet node before this tooltip wakes.
            GameObject betNode = GameObject.FindGameObjectWithTag("ToolTipBet");
            transform.parent = betNode.transform;
        }
		
		public override void Subscribe ()
		{
			base.Subscribe ();

            Subscribe<BetLinesButtonPressPayload>(DismissToolTip);
            Subscribe<StartSpinningSlotPayload>(DismissToolTip);
            Subscribe<BaseSceneTransitionPayload>(DismissToolTip);
            Subscribe<BaseOpenDialogPayload>(DismissToolTip);
            Subscribe<ShowLoaderPayload>(DismissToolTip);
        }

		protected override void DismissToolTip (BaseInGamePayload inGameEvent)
		{
			// Removing these handlers before the base dismissal keeps repeat events of these types
			// from starting another close animation.
			Unsubscribe<BetLinesButtonPressPayload>(DismissToolTip);
			Unsubscribe<StartSpinningSlotPayload>(DismissToolTip);
			Unsubscribe<BaseSceneTransitionPayload>(DismissToolTip);
			Unsubscribe<BaseOpenDialogPayload>(DismissToolTip);

			base.DismissToolTip (inGameEvent);
		}
	}
}
