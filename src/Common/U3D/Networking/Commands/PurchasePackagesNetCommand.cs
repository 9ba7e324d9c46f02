/*
 * Fetches purchase history and the store's purchase packages from the server and publishes the
 * results through the messenger. A history reply becomes a PurchaseHistoryPayload, with an empty
 * list on failure. A package request first arms a timeout by publishing a TimeoutDelegatePayload.
 * If the timeout fires, an error dialog is shown and the late reply is ignored; otherwise the
 * reply handler disarms the timeout and publishes a PurchasePackagesObj, with Error set on
 * failure. The two static fields carry this timeout state between the send, the timeout callback
 * and the reply handler, so only one package request is tracked at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
using UnityEngine;

using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Tasks.Timeout;

using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class PurchasePackagesNetCommand : SlotsClubNetCommandBase
	{
		#region Private variables

		/// <summary>
		/// The timeout payload for the pending package request; it is null once Stop has disposed
		/// and cleared it.
		/// </summary>
		private static TimeoutDelegatePayload _requestPurchasePackagesPayload;
		/// <summary>
		/// Only the timeout callback raises this flag, and it tells the reply handler to drop a
		/// reply that arrives after the error dialog. Arming the next request lowers it again.
		/// </summary>
		private static bool _timeoutHasBeenReached;
		#endregion

		#region Public methods

		public PurchasePackagesNetCommand()
		{
		}
		public static void RequestPurchaseHistory()
		{
			LogHelper.Log (LogOperationType.ServerRespose, "PurchasePackagesNetCommand::RequestPurchaseHistory", LogTarget.Console);
			var request = CreateServerRequest ("CMD_PURCHASE_HISTORY");
			var userData = IocManager.Default.Resolve<IUserData>();
			request.AddSafeParamToVars ("cid", userData.UserId);
			request.AddSafeParamToVars ("sig", userData.SignatureId);
			SendRequest (request, HandlePurchaseHistoryResponse);
		}
		public static void HandlePurchaseHistoryResponse(string requestCmd, string response, string error)
		{
			LogHelper.Log (LogOperationType.ServerRespose, "PurchasePackagesNetCommand::HandlePurchaseHistoryResponse", LogTarget.Console);
			string responseContent;
			PurchaseHistoryPayload payload;
			if (!IsResponseValidStr(response, error, out responseContent)) {
				// An invalid reply still publishes a payload, with an empty list.
				payload = new PurchaseHistoryPayload (new List<PurchaseHistoryItem> ());
			} else {
				try {
					var purchaseHistoryItems = new List<PurchaseHistoryItem>();
					// Every "null" substring is replaced with an empty string literal before
					// parsing; for example {"sku":null} becomes {"sku":""}.
					response = response.Replace ("null", "\"\"");
					var jsonData = JsonSerializer.CreateDataObj (response);
					// A reply that is not a JSON array gives an empty list, not an error.
					if(jsonData.IsArray){
						foreach(var item in jsonData.GetArray())
						{			
							var purchaseHistoryItem = JsonSerializer.CreateDataObj<PurchaseHistoryItem>(item);	
							purchaseHistoryItems.Add(purchaseHistoryItem);
						}
					}
					payload = new PurchaseHistoryPayload (purchaseHistoryItems);
				} catch (Exception ex) {
					string message = string.Format("PurchasePackagesNetCommand::HandlePurchaseHistoryResponse response error! {0}", ex);
					LogHelper.LogException (LogOperationType.ServerRespose, message, ex, LogTarget.Console | LogTarget.File);
					payload = new PurchaseHistoryPayload (new List<PurchaseHistoryItem> ());
				}
			}
			Singleton<IMessenger, Messenger>.Default.Publish(payload);
		}		
		/// <summary>
		/// When isSpecialSale is set, the request goes to the configured
		/// SpecialSalePurchasePackages URL. If that URL is missing, the special-sale flag in the
		/// remote config is cleared and the regular endpoint is used.
		/// </summary>
		public static void RequestPurchasePackages(bool isSpecialSale)
		{
			LogHelper.Log (LogOperationType.Trace, "PurchasePackagesNetCommand::RequestPurchasePackages(" + isSpecialSale + ")", LogTarget.Console);

			var request = CreateServerRequest ("CMD_PURCHASE_PACKAGES");
			var configManager = IocManager.Default.Resolve<IConfigurationManager>();
			if (isSpecialSale) {
				var specialSaleUrl = configManager.ConfigurationData.RemoteAppDataConfig.Urls.UrlsByName ("SpecialSalePurchasePackages");
				if (specialSaleUrl.IsNullOrEmpty ()) {
					configManager.ConfigurationData.RemoteAppDataConfig.IsSpecialSale = false;
					LogHelper.LogError (LogOperationType.ServerRequest, "The special sale url is null or empty, requesting regular packages", LogTarget.Console | LogTarget.File);
				} else {
					request.Initialize (specialSaleUrl);
				}
			} 
			var configMgr = IocManager.Default.Resolve<IConfigurationManager>();
			
			var clientVersion = configMgr.ConfigurationData.AppConfigParameters.ClientVersion;
			request.AddSafeParamToVars("v", clientVersion.ToString (CultureInfo.InvariantCulture));
			request.AddSafeParamToVars ("cid", request.Uid);

			// Arming before the send means the reply handler's Stop call finds this payload even
			// if the reply comes back quickly.
			StartTimeoutHandlingForPurchasePackagesRequest ();
			
			SendRequest (request, HandleRequestPurchasePackagesResponse);
		}
		public static void RequestPurchasePackages()
		{
			LogHelper.Log (LogOperationType.Trace, "PurchasePackagesNetCommand::RequestPurchasePackages()", LogTarget.Console);
			
			var request = CreateServerRequest ("CMD_PURCHASE_PACKAGES");
			var configMgr = IocManager.Default.Resolve<IConfigurationManager>();
			
			var clientVersion = configMgr.ConfigurationData.AppConfigParameters.ClientVersion;
			request.AddSafeParamToVars("v", clientVersion.ToString (CultureInfo.InvariantCulture));
			request.AddSafeParamToVars ("cid", request.Uid);
			
			StartTimeoutHandlingForPurchasePackagesRequest ();
			
			SendRequest (request, HandleRequestPurchasePackagesResponse);
		}

		private static void StartTimeoutHandlingForPurchasePackagesRequest()
		{
			_timeoutHasBeenReached = false;

			var configManager = IocManager.Default.Resolve<IConfigurationManager> ();
			// The duration in seconds comes from the "RequestPackages" timeout entry; for example,
			// a value of 15 gives a 15-second window.
			TimeSpan timeoutDuration = TimeSpan.FromSeconds (configManager.ConfigurationData.AppConfigParameters.Timeouts.TimeoutsByName ["RequestPackages"]);

			_requestPurchasePackagesPayload = new TimeoutDelegatePayload (OnRequestPurchasePackagesTimeout, timeoutDuration, false);
			Singleton<IMessenger, Messenger>.Default.Publish (_requestPurchasePackagesPayload);
		}

		/// <summary>
		/// Called with nothing armed, this only resets the flag.
		/// </summary>
		private static void StopTimeoutHandlingForPurchasePackagesRequest()
		{
			_timeoutHasBeenReached = false;

			if (_requestPurchasePackagesPayload == null)
				return;

			_requestPurchasePackagesPayload.Dispose ();
			_requestPurchasePackagesPayload = null;
		}
		private static void OnRequestPurchasePackagesTimeout()
		{
			// Stop runs first and resets the flag, so raising the flag afterwards keeps it true
			// for any late reply.
			StopTimeoutHandlingForPurchasePackagesRequest ();

			_timeoutHasBeenReached = true;

			Debug.Log ("PurchasePackagesNetCommand::OnRequestPurchasePackagesTimeout()");

			var payload = new ErrorOpenDialogPayload(DialogPriority.High, "Connection Error", "Internet not available", "(1009)", "Something went wrong", "OK", true);
			Singleton<IMessenger, Messenger>.Default.Publish(payload);
		}
		private static void HandleRequestPurchasePackagesResponse(string command, string response, string error)
		{
			// A reply that arrives after the timeout is dropped without changing any state, and
			// the flag stays raised until the next request arms a new timeout.
			if (_timeoutHasBeenReached) {
				LogHelper.Log (LogOperationType.Trace, "PurchasePackagesNetCommand::HandleRequestPurchasePackagesResponse() timeout has been reached", LogTarget.Console);
				return;
			}

			// Disarming before handling stops the timeout from showing its error dialog for a
			// request that has already been answered.
			StopTimeoutHandlingForPurchasePackagesRequest ();

			LogHelper.Log (LogOperationType.Trace, "PurchasePackagesNetCommand::HandleRequestPackagesResponse", LogTarget.Console);

			string responseContent;

			if (!IsResponseValidStr(response, error, out responseContent)) {
				// A validation failure reaches listeners as a PurchasePackagesObj with only Error
				// set, the same type that a success produces.
				HandleErrorPurchasePackagesResponse (string.Format("Purchase packages error!\n{0}", responseContent));
			} else {
				PurchasePackagesObj purchasePackagesObj;
				try {
					purchasePackagesObj = JsonSerializer.CreateDataObj<PurchasePackagesObj> (response);
				} catch (Exception ex) {
					BaseLogHelper.LogBillingTrace ("There was an exception in HandlePackagesResponse!\n" + ex);
					LogHelper.LogException (LogOperationType.ServerRespose, "There was an exception in HandlePackagesResponse!\n", ex, LogTarget.Console | LogTarget.File);

					// A parse exception becomes an error object, so subscribers are still
					// notified.
					purchasePackagesObj = new PurchasePackagesObj { Error = "There was an exception in HandlePackagesResponse!\n" };
				}

				Singleton<IMessenger, Messenger>.Default.Publish(purchasePackagesObj);
			}

		}

		private static void HandleErrorPurchasePackagesResponse(string error)
		{
			var obj = new PurchasePackagesObj
			{
				Error = error
			};

			Singleton<IMessenger, Messenger>.Default.Publish(obj);
		}

		#endregion
	}
}
