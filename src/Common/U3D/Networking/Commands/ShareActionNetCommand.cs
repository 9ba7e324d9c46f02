/*
 * Reports a share action to the server. PublishAction packs the action and its optional details
 * into a JSON string sent as the params variable, along with the action code, the current user id
 * and the supplied access token.
 */
using BRIRENEX.Common.Serialization.Json;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Logger.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests;
using System.Globalization;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class ShareActionNetCommand : SlotsClubNetCommandBase
	{
		public ShareActionNetCommand()
		{
		}

		public static void PublishAction(ShareActionData shareRequest)
		{
			var serverRequest = CreateServerRequest("CMD_SHARE_ACTION");

			var userData = IocManager.Default.Resolve<IUserData>();

			// The enum's integer value as invariant text, used both inside params and as the
			// separate action variable.
			var actionEnumSIntStr = ((int)shareRequest.ShareAction).ToString(CultureInfo.InvariantCulture);

			//create new params data 
			JsonData paramsData = new JsonData();
			paramsData["a"] = actionEnumSIntStr;
			// The user's full name is stored in the JSON under the key u.
			paramsData["u"] = userData.BasicUserData.FullName;

			// Each optional detail is written only when it has a value, so missing ones are left
			// out of the JSON rather than appearing as null.
			if (shareRequest.SlotMachineId.HasValue)
			{
				paramsData["g"] = shareRequest.SlotMachineId.Value;
			}

			if (shareRequest.WinAmount.HasValue)
			{
				paramsData["w"] = shareRequest.WinAmount.Value;
			}
			
			if (shareRequest.Level.HasValue)
			{
				paramsData["l"] = shareRequest.Level.Value;
			}

			if (shareRequest.BonusLevelId.HasValue)
			{
				paramsData["b"] = shareRequest.BonusLevelId.Value;
			}
			
			// params carries the whole JSON object as one serialized string.
			serverRequest.AddSafeParamToVars("params", paramsData.ToJson());
			serverRequest.AddSafeParamToVars("action", actionEnumSIntStr);

			//current user fb id
			serverRequest.AddSafeParamToVars("cuid", userData.UserId);
			//current user's access token
			serverRequest.AddSafeParamToVars("at", shareRequest.AccessToken);

			SendRequest(serverRequest);
		}

		public static void HandlePublishActionResponse(string command, string response, string error)
		{
		}
	}
}
