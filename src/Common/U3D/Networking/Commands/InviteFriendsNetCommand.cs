/*
 * Sends the chosen friend ids for invitation and credits the bonus the server returns.
 * InviteFriends adds the access token and one "tokens" value per id. HandleInviteFriendsResponse
 * parses an InviteFriendsObj and adds its Bonus to the balance with animation. It publishes the
 * object on every path, so listeners learn the outcome either way.
 */
using System;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class InviteFriendsNetCommand : SlotsClubNetCommandBase
	{
		#region Public Methods

		/*
		 * Request Example: InvitedFriendsByTokens.hsp?accToken=XXX&tokens=XXX
		*/
		public static void InviteFriends(string accToken, string[] friendIdsToInvite)
		{
			LogHelper.Log(LogOperationType.Trace, "InviteFriendsNetCommand::InviteFriends");
			// A null or empty array returns before any request, so no reply or message follows.
			if (friendIdsToInvite == null || friendIdsToInvite.Length <= 0)
				return;

			var request = CreateServerRequest("InvitedFriendsByTokens");

			request.AddSafeParamToVars("accToken", accToken);
			// The key repeats for each id; for example, ids a and b produce two "tokens"
			// parameters.
			foreach (var faceId in friendIdsToInvite)
				request.AddSafeParamToVars("tokens", faceId);

			SendRequest(request);
		}

		/*
		 * {
		    "state": {
		        "code": 200,
		        "message": "OK"
		    },
		    "bonus": 50000
		}
		*/
		public static void HandleInviteFriendsResponse(string command, string response, string error)
		{
			LogHelper.Log(LogOperationType.Trace, "InviteFriendsNetCommand::HandleInviteFriendsResponse");

			InviteFriendsObj inviteFriendsObj;
			// On an invalid reply, the validation output is logged and later published as it is.
			if (!IsResponseValid(command, response, error, out inviteFriendsObj))
			{
				LogHelper.LogError(LogOperationType.ServerRespose, inviteFriendsObj.Error);
			}
			else
			{
				try
				{
					inviteFriendsObj = JsonSerializer.CreateDataObj<InviteFriendsObj>(response);
					if (inviteFriendsObj != null && !inviteFriendsObj.IsErroneous())
					{
						var moneyManager = IocManager.Default.Resolve<IMoneyManager>();
						// The bonus is credited only for a non-null, non-erroneous reply. An
						// erroneous reply is still published without any credit.
						moneyManager.AddToBalance(inviteFriendsObj.Bonus, withAnimation: true);
						LogHelper.Log(LogOperationType.Trace, inviteFriendsObj.ToString());
					}
				}
				catch (Exception e)
				{
					LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in InviteFriendsNetCommand::HandleInviteFriendsResponse!\n", e);
					// The exception path replaces any partly parsed object with one that carries
					// only a fixed error message.
					inviteFriendsObj = new InviteFriendsObj { Error = "There was an exception in InviteFriendsNetCommand::HandleInviteFriendsResponse!\n" };
				}
			}
			Messenger.Default.Publish(inviteFriendsObj);
		}

		#endregion
	}
}
