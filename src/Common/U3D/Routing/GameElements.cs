/*
 * Maps the route element names that GameRouter parses from a deep link to factories that build the
 * matching in-game payload. Each factory creates a fresh payload and passes the route's argument
 * string to its Init; GameRouter then publishes the result.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DeepLinkPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;

namespace cyreno.SlotsClub.Common.U3D.Routing
{
	public static class GameElements
	{
		public const string MembersBonusDialog = "MEMBERS_BONUS_DLG";
		public const string LobbyScene = "LOBBY_SC";
		public const string MachineScene = "SLOT_MACHINE_SC";
		public const string AdminMessageDialog = "ADMIN_MSG_DLG";
		public const string GiftCouponDialog = "GIFT_COUPON_DLG";
		
		public static IDictionary<string, Func<string, BaseInGamePayload>> GamePayloads { get; private set; }

		static GameElements()
		{
			// Lookups use the default case-sensitive string comparer, so names must match exactly;
			// a duplicate key here would make the static constructor throw.
			GamePayloads = new Dictionary<string, Func<string, BaseInGamePayload>>
			{
				{ LobbyScene, args => new TransitionToLobbyPayload().Init(args) },
				{ MachineScene, args => new TransitionToSlotPayload().Init(args) },
				{ MembersBonusDialog, args => new MemberBonusOpenDialogPayload().Init(args) },
				{ AdminMessageDialog, args => new AdminMessageOpenDialogPayload().Init(args) },
				{ GiftCouponDialog, args => new CheckForCouponPayload().Init(args) },
			};
		}
	}
}
