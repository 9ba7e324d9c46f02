/*
 * Handles two server replies for purchase bonuses: one for collecting a bonus and one for listing
 * pending bonuses. Both handlers validate the raw reply, parse it into the matching data object,
 * log it, and send any parse exception to the log. A successful collect sets
 * IUserData.IsUpdateNewCurrency. A successful list opens a PurchaseBonusOpenDialogPayload for each
 * bonus whose transaction id is not yet recorded in IUserData.StateDictionary, and the handler
 * adds each new id there.
 */
using System;

using UnityEngine;

using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;

using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class PurchaseBonusNetCommand : SlotsClubNetCommandBase
	{
		#region Public methods

		public PurchaseBonusNetCommand()
		{
		}

		public static void HandleCollectPurchaseBonusResponse(string command, string response, string error)
		{
			LogHelper.Log (LogOperationType.Trace, "PurchaseBonusNetCommand::HandleCollectPurchaseBonusResponse", LogTarget.Console);

 			// The loader payload is published before validation, so it goes out whether the reply
 			// succeeds or fails; its arguments are passed exactly as written.
 			Singleton<IMessenger, Messenger>.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true, 0.0f));

			string responseContent;

			if (!IsResponseValidStr(response, error, out responseContent)) {
				LogHelper.LogError (LogOperationType.ServerRespose, responseContent, LogTarget.Console | LogTarget.File);
			} else {
				try {
					var collectPurchasObj = JsonSerializer.CreateDataObj<CollectPurchasBonusObj> (response);
					if (collectPurchasObj != null && !collectPurchasObj.IsErroneous ()) {
						LogHelper.Log (LogOperationType.Trace, collectPurchasObj.ToString (), LogTarget.Console);
						var userData = IocManager.Default.Resolve<IUserData> ();
						// Only a flag is set here; this handler does not apply the collected coin
						// amount.
						userData.IsUpdateNewCurrency = true;
					}
				} catch (Exception ex) {
					LogHelper.LogException (LogOperationType.ServerRespose, "There was an exception in PurchaseBonusNetCommand::HandleCollectPurchaseBonusResponse!\n", ex, LogTarget.Console | LogTarget.File);
				}
			}
		}

		public static void HandleGetPurchasesBonusResponse(string command, string response, string error)
		{
			LogHelper.Log (LogOperationType.Trace, "PurchaseBonusNetCommand::HandleGetPurchasesBonusResponse", LogTarget.Console);

			string responseContent;

			if (!IsResponseValidStr(response, error, out responseContent)) {
				LogHelper.LogError (LogOperationType.ServerRespose, responseContent, LogTarget.Console | LogTarget.File);
			} else {
				try {
					var getPurchasesBonusObj = JsonSerializer.CreateDataObj<GetPurchasesBonusObj> (response);
					if(getPurchasesBonusObj != null && !getPurchasesBonusObj.IsErroneous()){
						LogHelper.Log (LogOperationType.Trace, getPurchasesBonusObj.ToString (), LogTarget.Console);

						var userData = IocManager.Default.Resolve<IUserData> ();
						var stateDictionary = userData.StateDictionary;
						foreach(var item in getPurchasesBonusObj.PurchaseBonuses) {
							// StateDictionary removes duplicates by transaction id. A bonus seen
							// in an earlier reply, or repeated within this one, opens no second
							// dialog. For example, ids A, B, A with A already stored publish one
							// dialog, for B.
							if (!stateDictionary.ContainsKey (item.TransactionId)) {
								// The id is stored as both key and value, because the dictionary
								// serves only as a record of ids already seen.
								stateDictionary.Add(item.TransactionId, item.TransactionId);	
								Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new PurchaseBonusOpenDialogPayload(DialogPriority.Normal, item));
							}
						}
					}
				} catch (Exception ex) {
					LogHelper.LogException (LogOperationType.ServerRespose, "There was an exception in PurchaseBonusNetCommand::HandleGetPurchasesBonusResponse!\n", ex, LogTarget.Console | LogTarget.File);
				}
			}
		}
		#endregion
	}
}
