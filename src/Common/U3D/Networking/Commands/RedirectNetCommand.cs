/*
 * Asks the server to redirect a command and, from its reply, points the client at a new game
 * server and sends the command again there. RequestRedirectServer sends a "Redirect" request that
 * carries the wanted command and servlet. HandleRedirectResponse reads host, servlet and a request
 * object from the JSON reply. It updates the shared IGlobalNetworkData and the network core's
 * servlet address, rebuilds the request with its parameters and sends it. Every failure path ends
 * in HandleRedirectCriticalError, which logs the user out and shows an error dialog.
 */
using System;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Interfaces;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using BRIRENEX.Common.Serialization;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using System.Globalization;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class RedirectNetCommand : SlotsClubNetCommandBase
    {
        public RedirectNetCommand()
        {
        }

		/// <summary>
		/// The request is created under the name "Redirect", and SetCmd then gives it newCmd;
		/// Initialize receives the servlet passed in.
		/// </summary>
		public static void RequestRedirectServer(string newCmd, string newServlet)
		{
			var cmdObj = CreateServerRequest("Redirect");
			cmdObj.SetCmd(newCmd);
			cmdObj.Initialize(newServlet);

			SendRequest(cmdObj);
		}

		public static void HandleRedirectResponse(string command, string response, string error)
		{
			LogHelper.Log(LogOperationType.Trace, "RedirectNetCommand::HandleRedirectResponse", LogTarget.Console);

			string strMsg;
			// An invalid reply or error text yields the message in strMsg; nothing is parsed and
			// the session ends through the critical-error path.
			if (!IsResponseValidStr(response, error, out strMsg))
			{
				LogHelper.LogError(LogOperationType.ServerRespose, strMsg, LogTarget.Console | LogTarget.File);
				HandleRedirectCriticalError();
				return;
			}

			try
			{
				var dataObj = JsonSerializer.CreateDataObj(response);
				// A cast that fails here or further down throws and is handled by the catch below,
				// which also ends the session.
				var host = (string)dataObj["host"];
				var globalNetData = IocManager.Default.Resolve<IGlobalNetworkData>();
				// The new host is stored globally and passed to the address provider before the
				// rest of the reply is checked, so it stays in effect even if copying the
				// parameters below fails.
				globalNetData.GameServerUrl = host;
				var networkClientCore = IocManager.Default.Resolve<INetworkClientCore>();
				networkClientCore.ServletAddressProvider.SetGameServerAddress(globalNetData.GameServerUrl);
				var request = dataObj["request"];
				var cmd = (string)request["cmd"];
				// The servlet URL is the host with the servlet path appended as it is, with no
				// separator added: host "H" and servlet "/S" give "H/S".
				var servlet = globalNetData.GameServerUrl + (string)dataObj["servlet"];

				//create new command obj
				var serverRequest = CreateServerRequest(cmd);
				// uid and sid are taken from the reply's request object rather than from local
				// state.
				serverRequest.Initialize(servlet);
				serverRequest.Uid = (string)request["uid"];
				serverRequest.Sid = (string)request["sid"];
				
				//get params for specific command
				if (!request.IsArray)
				{
					// Every other key of the request object becomes a request parameter. Values
					// are written with the invariant culture, so a double 1.5 is sent as "1.5"
					// whatever the device locale.
					foreach (System.Collections.DictionaryEntry dictEntry in request.Map)
					{
						// The sid value is replaced by *** in this trace, so its value is not
						// written to the log.
						LogHelper.Log(LogOperationType.Trace, 
									  string.Format("data.Map->(Key: {0}, Value: {1})", dictEntry.Key, (dictEntry.Key as string) == "sid" ? "***" : dictEntry.Value), 
									  LogTarget.Console);

						// Skipped because cmd already chose the command, and uid and sid were
						// assigned above.
						if ((string)dictEntry.Key == "uid" ||
							(string)dictEntry.Key == "sid" ||
							(string)dictEntry.Key == "cmd")
							continue;

						// Entries whose value is not a JsonData are skipped without any log entry.
						var dictVal = dictEntry.Value as JsonData;
						if (dictVal == null)
							continue;
	
						if (dictVal.IsInt)
						{
							serverRequest.AddSafeParamToVars((string)dictEntry.Key, ((int)dictVal).ToString(CultureInfo.InvariantCulture));
						}
						else if (dictVal.IsLong)
						{
							serverRequest.AddSafeParamToVars((string)dictEntry.Key, ((long)dictVal).ToString(CultureInfo.InvariantCulture));
						}
						else if (dictVal.IsDouble)
						{
							serverRequest.AddSafeParamToVars((string)dictEntry.Key, ((double)dictVal).ToString(CultureInfo.InvariantCulture));
						}
						else if (dictVal.IsString)
						{
							serverRequest.AddSafeParamToVars((string)dictEntry.Key, ((string)dictVal).ToString(CultureInfo.InvariantCulture));
						}
						else if (dictVal.IsBoolean)
						{
							serverRequest.AddSafeParamToVars((string)dictEntry.Key, ((bool)dictVal).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							// A value of any kind other than the five handled above aborts the
							// whole redirect, and the game-server URL already set above stays in
							// place.
							LogHelper.LogError(LogOperationType.Trace, 
											   string.Format("at RedirectNetCommand::HandleRedirectResponse: could not cast to primitive: type is {0}", dictVal.GetType()), 
											   LogTarget.Console | LogTarget.File);
							HandleRedirectCriticalError();
							return;
						}
					}
				}
				else
				{
					// A request given as a JSON array has no keys to copy, so the reply is treated
					// as malformed.
					LogHelper.LogError(LogOperationType.Trace, 
									   string.Format("at RedirectNetCommand::HandleRedirectResponse: unexpected payload from server: request is json array!"),
									   LogTarget.Console | LogTarget.File);
					HandleRedirectCriticalError();
					return;
				}

				var networkClientCoreExt = IocManager.Default.Resolve<INetworkClientCore>();
				// The rebuilt request goes straight to the resolved network core rather than
				// through SendRequest.
				networkClientCoreExt.SendRequest(serverRequest);
			}
			catch (Exception e)
			{
				LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in RedirectNetCommand::HandleRedirectResponse!\n", e, LogTarget.Console | LogTarget.File);
				HandleRedirectCriticalError();
			}
		}

		private static void HandleRedirectCriticalError()
		{
			// The logout payload is published before the error dialog. The dialog has high
			// priority and cannot be dismissed by exiting the game.
			Singleton<IMessenger, Messenger>.Default.Publish(new LogoutSocialPayload(), suppressOnMainThread: false);
			Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong", "(1001)",
																 "Don’t worry, please try back later.", "OK", isDismissableByExitGame: false), suppressOnMainThread: false);
		}
	}
}
