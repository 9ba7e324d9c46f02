/*
 * Builds and sends gift-collection and sent-gift report requests, and turns the collect-gifts
 * reply into coin or spin rewards. CollectGifts sends the gift type as an integer and adds one
 * "fids" value per id. HandleCollectGiftsResponse parses a CollectGiftsObj and credits coins or
 * gift spins according to the type the reply carries. It publishes a CollectGiftsObj on every
 * path, so listeners get either the result or an error. Promotion rewards are read from the raw
 * JSON kept on that object, because their per-item results sit in a "successful" array that no
 * typed property maps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class GiftsNetCommand : SlotsClubNetCommandBase
	{
		#region Public Methods

		/*
		 * Request: "http://127.0.0.1:9090/bingoparty/CollectGifts.hsp?fids=id:123&fids=id:456&type=1"
		 * Success Response JSON:
		{
		    "state": {
		        "code": 200,
		        "message": "Success"
		    },
            "type": 1, // SocialRequestType type
		    "amount": 50000
		}
        */
		public static void CollectGifts(SocialRequestType giftType, IList<string> ids)
		{
			LogHelper.Log(LogOperationType.Trace, "GiftsNetCommand::CollectGifts", LogTarget.Console);
			// A null or empty id list returns before any request is built, so no reply arrives and
			// nothing is published for this call.
			if (ids == null || ids.Count <= 0)
				return;

			var request = CreateServerRequest("CollectGifts");

			// Invariant culture keeps the type as plain digits with no locale formatting; for
			// example, type 1 is sent as "1".
			var giftTypeStr = ((int)giftType).ToString(CultureInfo.InvariantCulture);
			request.AddSafeParamToVars("type", giftTypeStr);
			// Promotion ids go out unchanged, while every other gift type has each id prefixed
			// with the configured network id.
			if (giftType == SocialRequestType.RequestPromotion)
			{
				foreach (var fId in ids)
					request.AddSafeParamToVars("fids", fId);
			}
			else
			{
				// The network id is read from configuration on each call rather than cached, so
				// the next request picks up a changed value.
				var configManager = IocManager.Default.Resolve<IConfigurationManager>();
				var networkId = configManager.ConfigurationData.AppConfigParameters.AuthLoginFacebookNetwork;
				foreach (var fbId in ids)
				{
					// For example, a network id N and an id 123 produce the parameter value
					// "N:123".
					var slotsClubUId = CreateSlotsClubUid(networkId, fbId);
					request.AddSafeParamToVars("fids", slotsClubUId);
				}
			}

			SendRequest(request);
		}

		/// <summary>
		/// Joins the two parts with a single colon and does not check, trim or escape either part.
		/// </summary>
		protected static string CreateSlotsClubUid(string networkId, string baseId)
		{
			var uId = networkId + ":" + baseId;
			return uId;
		}

		public static void HandleCollectGiftsResponse(string command, string response, string error)
		{
			LogHelper.Log(LogOperationType.Trace, "GiftsNetCommand::HandleCollectGiftsResponse");

			CollectGiftsObj collectGiftsObj;
			SocialRequestType type;

			// On an invalid reply, only the validation error is copied into a fresh object, so the
			// published object has that Error text and Type and Amount both zero.
			if (!IsResponseValid(command, response, error, out collectGiftsObj))
			{
				LogHelper.LogError(LogOperationType.ServerRespose, collectGiftsObj.Error);
				collectGiftsObj = new CollectGiftsObj {Error = collectGiftsObj.Error};
			}
			else
			{
				try
				{
					// Parsing and crediting run inside try, so a malformed body or a failing
					// reward step is logged and turned into an error object instead of propagating
					// to the caller.
					collectGiftsObj = JsonSerializer.CreateDataObj<CollectGiftsObj>(response);
					if (collectGiftsObj != null && !collectGiftsObj.IsErroneous())
					{
						// The untyped JSON tree is kept because HandlePromotionGift reads the
						// "successful" array from it, and that array has no typed property.
						collectGiftsObj.JsonDataOrigin = JsonSerializer.CreateDataObj(response);

						LogHelper.Log(LogOperationType.Trace, collectGiftsObj.ToString());
						// The type in the reply chooses the reward path, not the type that was
						// requested. Any type other than the three cases credits nothing, but the
						// object is still published.
						type = FacebookRequestData.RequestTypeByValue(collectGiftsObj.Type);
						switch (type)
						{
							case SocialRequestType.CoinsGift:
								AddCoinsGift(collectGiftsObj.Amount);
								break;

							case SocialRequestType.SpinGift:
								AddSpinsGift(collectGiftsObj.Amount);
								break;

							case SocialRequestType.RequestPromotion:
								HandlePromotionGift(collectGiftsObj);
								break;
						}
					}
				}
				catch (Exception e)
				{
					LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in GiftsNetCommand::HandleCollectGiftsResponse!\n", e);
					collectGiftsObj = new CollectGiftsObj
					                  {
						                  Error = "There was an exception in GiftsNetCommand::HandleCollectGiftsResponse!\n"
					                  };
				}
			}
			// Every path reaches this point, so success, server errors and parse exceptions all
			// reach listeners through the same message type.
			Messenger.Default.Publish(collectGiftsObj);
		}

		/// <summary>
		/// The amount widens to long and is added to the balance with animation enabled.
		/// </summary>
		private static void AddCoinsGift(long coinsAmount)
		{
			var _moneyManager = IocManager.Default.Resolve<IMoneyManager>();
			_moneyManager.AddToBalance(coinsAmount, withAnimation: true);
		}

		/// <summary>
		/// The count is increased first and then the new total is published, so listeners receive
		/// an absolute value; for example, 3 stored spins plus 5 gives a payload of 8.
		/// </summary>
		private static void AddSpinsGift(int spinsAmount)
		{
			var _userData = IocManager.Default.Resolve<IUserData>();
			_userData.BasicUserData.GiftSpins += spinsAmount;
			Messenger.Default.Publish(new GiftSpinsUpdatedPayload(_userData.BasicUserData.GiftSpins));
		}

		/// <summary>
		/// Parses each element of "successful" as PromotionData and credits it by its own type, so
		/// one reply can add both coins and spins. Elements of any other type are skipped. This
		/// method depends on JsonDataOrigin having been set before it is called.
		/// </summary>
		private static void HandlePromotionGift(CollectGiftsObj collectGiftsObj)
		{
			var successfulJson = collectGiftsObj.JsonDataOrigin["successful"];
			foreach (var json in successfulJson.GetArray())
			{
				var promotionObj = JsonSerializer.CreateDataObj<PromotionData>(json);

				var type = (SocialRequestType)promotionObj.Type;
				switch (type)
				{
					case SocialRequestType.CoinsGift:
						AddCoinsGift(promotionObj.Amount);
						break;
					case SocialRequestType.SpinGift:
						AddSpinsGift(promotionObj.Amount);
						break;
				}
			}
		}

		/*
		 * Request: "http://127.0.0.1:9090/bingoparty/SentGifts.hsp?succeeded=2&type=1&amount=12"
		 * Success Response JSON:
		{
		    "state": {
		        "code": 200,
		        "message": "Success"
		    }
		}
		*/
		public static void ReportSentGifts(SocialRequestType giftType, int giftAmountRequested, int giftAmountSucceeded)
		{
			// Reports, for one gift type, how many gifts were requested and how many succeeded;
			// for example, type 1, amount 12, succeeded 2. There is no early return here, so zero
			// counts are still sent.
			var request = CreateServerRequest("SentGifts");

			request.AddSafeParamToVars("type", ((int)giftType).ToString());
			request.AddSafeParamToVars("amount", giftAmountRequested.ToString());
			request.AddSafeParamToVars("succeeded", giftAmountSucceeded.ToString());

			SendRequest(request, null, 0, true);
		}
		#endregion
	}

	/// <summary>
	/// Typed reply of CollectGifts. Type holds the raw integer that is mapped to SocialRequestType,
	/// and Amount is the reward credited. JsonDataOrigin is excluded from JSON mapping and is set
	/// only after a successful, non-erroneous parse.
	/// </summary>
	[JsonDataContract]
	public class CollectGiftsObj : BaseDataObj
	{
		#region Properties

		[JsonDataMember(Name = "type")]
		public int Type { get; set; }

		[JsonDataMember(Name = "amount")]
		public int Amount { get; set; }

		[JsonDataMemberIgnore]
		public JsonData JsonDataOrigin { get; set; }

		#endregion

		/// <summary>
		/// Used for trace logging, and it leaves out JsonDataOrigin.
		/// </summary>
		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("[CollectGiftsObj]");
			stringBuilder.AppendLine("Type: " + Type);
			stringBuilder.AppendLine("Amount: " + Amount);

			return stringBuilder.ToString();
		}
	}

	/// <summary>
	/// Reply shape holding a long bonus and a status string, with a ToString for logging.
	/// </summary>
	[JsonDataContract]
	public class CollectHappyHourObj : BaseDataObj
	{
		#region Properties

		[JsonDataMember(Name = "bonus")]
		public long Bonus { get; set; }

		[JsonDataMember(Name = "status")]
		public string Status { get; set; }

		#endregion

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();

			stringBuilder.AppendLine("[CollectHappyHourObj]");
			stringBuilder.AppendLine("Bonus: " + Bonus);
			stringBuilder.AppendLine("Status: " + Status);

			return stringBuilder.ToString();
		}
	}
}
