/*
 * Fetches the friends that can be invited and delivers them as an InvitableFriendsObj message.
 * GetInvitableFriends sends the user's access token. HandleGetInvitableFriendsResponse parses the
 * reply into a friend list, coins per friend and an excluded count. It publishes an object on
 * every path, with only Error set when validation or parsing fails. InvitableFriend also holds two
 * local flags that are never mapped to or from JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class InvitableFriendsNetCommand : SlotsClubNetCommandBase
	{
		#region Public Methods

		public static void GetInvitableFriends(string userAccessToken)
		{
			LogHelper.Log(LogOperationType.Trace, "InvitableFriendsNetCommand::GetInvitableFriends");
			var request = CreateServerRequest("GetInvitableFriends");

			// The token is added as given, with no null or empty check before sending.
			request.AddSafeParamToVars("accToken", userAccessToken);

			SendRequest(request);
		}

		/* Request Example: GetInvitableFriends.hsp?accToken=XXX
	* JSON Success Response:
	{
	    "status": {
	        "code": 200,
	        "message": "OK"
	    },
	    "coinsPerFriend": 2500,
	    "excluded": 0,
	    "friends": [
	        {
	            "id": "<friend id>",
	            "url": "<picture url>",
	            "name": "<friend name>",
	            "is_silhouette": false
	        }
	    ]
	}
		*/
		public static void HandleGetInvitableFriendsResponse(string command, string response, string error)
		{
			LogHelper.Log(LogOperationType.Trace, "InvitableFriendsNetCommand::HandleGetInvitableFriendsResponse");

			InvitableFriendsObj invitableFriendsObj;
			// On failure, a fresh object carries only the error, so listeners get a null friend
			// list and zero counts.
			if (!IsResponseValid(command, response, error, out invitableFriendsObj))
			{
				LogHelper.LogError(LogOperationType.ServerRespose, invitableFriendsObj.Error);
				invitableFriendsObj = new InvitableFriendsObj { Error = invitableFriendsObj.Error };
			}
			else
			{
				try
				{
					// There is no IsErroneous check here, so a reply with a server error state is
					// published exactly as parsed, and listeners must check its error themselves.
					invitableFriendsObj = JsonSerializer.CreateDataObj<InvitableFriendsObj>(response);
				}
				catch (Exception e)
				{
					LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in InvitableFriendsNetCommand::HandleGetInvitableFriendsResponse!\n", e);
					invitableFriendsObj = new InvitableFriendsObj
					                      {
						                      Error = "There was an exception in InvitableFriendsNetCommand::HandleGetInvitableFriendsResponse!\n"
					                      };
				}
			}
			// Published on all three paths: parsed, invalid and exception.
			Messenger.Default.Publish(invitableFriendsObj);
		}

		#endregion
	}

	/// <summary>
	/// Typed reply with the friend list, the coins offered per friend and how many friends were
	/// excluded.
	/// </summary>
	[JsonDataContract]
	public class InvitableFriendsObj : BaseDataObj
	{
		#region Properties

		[JsonDataMember(Name = "friends")]
		public List<InvitableFriend> InvitableFriends { get; set; }

		[JsonDataMember(Name = "coinsPerFriend")]
		public int CoinsPerFriend { get; set; }

		[JsonDataMember(Name = "excluded")]
		public int ExcludedCount { get; set; }

		#endregion

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("[InvitableFriendsObj]");
			stringBuilder.AppendLine("CoinsPerFriend: " + CoinsPerFriend);
			stringBuilder.AppendLine("ExcludedCount: " + ExcludedCount);

			stringBuilder.AppendLine("InvitableFriends:");
			// The null-or-empty guard lets ToString run on error objects whose list was never set.
			if (!InvitableFriends.IsNullOrEmpty())
			{
				for (var i = 0; i < InvitableFriends.Count; i++)
				{
					stringBuilder.AppendLine(InvitableFriends[i].ToString());
				}
			}

			return stringBuilder.ToString();
		}
	}

	/// <summary>
	/// IsChecked and IsEnabled are ignored by the JSON mapping and start as false, so they hold
	/// only local selection state.
	/// </summary>
	[JsonDataContract]
	public class InvitableFriend
	{
		public InvitableFriend()
		{
		}
		#region Properties

		[JsonDataMemberIgnore]
		public bool IsChecked { get; set; }

		[JsonDataMemberIgnore]
		public bool IsEnabled { get; set; }

		/// <summary>
		/// Maps the JSON "id" field.
		/// </summary>
		[JsonDataMember(Name = "id")]
		public string Token { get; set; }

		[JsonDataMember(Name = "name")]
		public string Name { get; set; }

		[JsonDataMember(Name = "url")]
		public string Url { get; set; }

		[JsonDataMember(Name = "is_silhouette")]
		public bool IsSilhouette { get; set; }

		#endregion

		/// <summary>
		/// Leaves out the two local flags and lists only the fields that came from JSON.
		/// </summary>
		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("[InvitableFriend]");
			stringBuilder.AppendLine("Token: " + Token);
			stringBuilder.AppendLine("Name: " + Name);
			stringBuilder.AppendLine("Url: " + Url);
			stringBuilder.AppendLine("IsSilhouette: " + IsSilhouette);

			return stringBuilder.ToString();
		}
	}
}
