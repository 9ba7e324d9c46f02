/*
 * Registers a notification channel token with the server and reports the outcome through the
 * messenger. SendChannelToServer builds a "NotificationChannel" request that carries the token,
 * the request's own uid and sid, the client version and the device id, and sends it without
 * passing a handler. HandleNotificationChannelServerResponse is a separate static handler: it
 * turns the reply into a NotificationChannelEventPayload and publishes it.
 */
using System;
using System.Globalization;

using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;

using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Networking;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class NotificationChannelNetCommand : SlotsClubNetCommandBase
	{
		#region Public methods

		public NotificationChannelNetCommand ()
		{
		}

		public static void SendChannelToServer (string channel)
		{
			LogHelper.Log (LogOperationType.Trace, "NotificationChannelNetCommand::SendChannelToServer", LogTarget.Console);

			var request = CreateServerRequest ("NotificationChannel");

			var configManager = IocManager.Default.Resolve<IConfigurationManager> ();
			// InvariantCulture keeps the version text the same whatever the device's regional
			// settings are.
			string clientBuildVersion = configManager.ConfigurationData.AppConfigParameters.ClientVersion.ToString (CultureInfo.InvariantCulture);
			string deviceUniqueIdentifier = configManager.SysInfo.DeviceUniqueIdentifier;

			request.AddSafeParamToVars ("token", channel);
			// cid and csig reuse identifiers that the request already holds after
			// CreateServerRequest.
			request.AddSafeParamToVars ("cid", request.Uid);
			request.AddSafeParamToVars ("csig", request.Sid);
			request.AddSafeParamToVars ("v", clientBuildVersion);
			request.AddSafeParamToVars ("did", deviceUniqueIdentifier);

			SendRequest (request);
		}

		public static void HandleNotificationChannelServerResponse (string command, string response, string error)
		{
			LogHelper.Log (LogOperationType.Trace, "NotificationChannelNetCommand::HandleNotificationChannelServerResponse", LogTarget.Console);

			string responseContent;
			NotificationChannelEventPayload notificationChannelPayload;
			// Subscribers tell failure from success by Error: it is set to the validation message
			// when the reply is invalid and left unset otherwise.
			if (!IsResponseValidStr (response, error, out responseContent)) {
				notificationChannelPayload = new NotificationChannelEventPayload () {
					Error = responseContent
				};
			} else {
				notificationChannelPayload = new NotificationChannelEventPayload ();
			}

			Singleton<IMessenger, Messenger>.Default.Publish (notificationChannelPayload);
		}
		#endregion
	}
}
