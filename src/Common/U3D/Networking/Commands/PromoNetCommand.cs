/*
 * Asks the server for a promotion by coupon id and, when the reply parses, opens the gift-coupon
 * dialog. GetPromoServer sends a "GetPromo" request with the id under "pid" and passes no handler
 * itself. HandleGetPromoEventResponse parses the reply into a PromotionObj and publishes a
 * GiftCouponOpenDialogPayload at normal priority, carrying the object's PromotionData.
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
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class PromoNetCommand : SlotsClubNetCommandBase
	{
		#region Public methods

		public PromoNetCommand()
		{
		}
		public static void GetPromoServer(string couponCodeId)
		{
			var request = CreateServerRequest("GetPromo");
			request.AddSafeParamToVars ("pid", couponCodeId);

			SendRequest(request);
		}
		public static void HandleGetPromoEventResponse(string command, string response, string error)
		{
			LogHelper.Log (LogOperationType.Trace, "PromoNetCommand::HandleGetPromoEventResponse", LogTarget.Console);

			string responseContent;

			if (!IsResponseValidStr(response, error, out responseContent)) {
				// An invalid reply is only logged, and no dialog opens.
				LogHelper.LogError (LogOperationType.ServerRespose, error, LogTarget.Console | LogTarget.File);
			} else {
				// Parse failures are caught and logged so that a malformed reply cannot escape the
				// handler.
				try {					
					var promoObj = JsonSerializer.CreateDataObj<PromotionObj> (response);

					// A null result, or one flagged as erroneous, is dropped without a message, so
					// no dialog appears.
					if (promoObj != null && !promoObj.IsErroneous ()) {
						LogHelper.Log (LogOperationType.Trace, promoObj.ToString (), LogTarget.Console);
						Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload> (new GiftCouponOpenDialogPayload(DialogPriority.Normal, promoObj.PromotionData));
					}
				} catch (Exception ex) {
					LogHelper.LogException (LogOperationType.ServerRespose, "There was an exception in PromoNetCommand::HandleGetPromoEventResponse!\n", ex, LogTarget.Console | LogTarget.File);
				}
			}
		}
		#endregion
	}
}
