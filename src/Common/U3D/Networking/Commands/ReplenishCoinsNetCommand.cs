/*
 * Requests extra coins and the replenish status from the server, and handles both replies.
 * ReplenishCoins and ReplenishConsStatus each send a command with no extra parameters. The status
 * reply is stored in IBonusData as a ReplenishCoinsStatusObj and nothing is published. The coins
 * reply is parsed into a ReplenishCoinsObj and published through the messenger. A failed status
 * reply is only logged, so the status stored earlier stays in place.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    using System;
    using System.Text;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Extensions;
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Messaging;
    using BRIRENEX.Common.Network.Commands;
    using BRIRENEX.Common.Network.Interfaces;
    using BRIRENEX.Common.Network.Requests;
    using BRIRENEX.Common.Serialization;
    using BRIRENEX.Common.Serialization.Json;
    using BRIRENEX.Common.Modularity;
    using cyreno.SlotsClub.Common.U3D.CommonBase;
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Configuration;
    using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
    using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;


    public class ReplenishCoinsNetCommand : SlotsClubNetCommandBase
    {
        public ReplenishCoinsNetCommand()
        {
        }

        public static void ReplenishCoins()
		{
			// Nothing beyond what CreateServerRequest sets up is added to this request.
			var serverRequest = CreateServerRequest("ReplenishCoins");
			SendRequest(serverRequest);
		}

		public static void ReplenishConsStatus()
		{
			var serverRequest = CreateServerRequest("GetReplenishCoinsStatus");
			SendRequest(serverRequest);
		}

		public static void HandleReplenishCoinsStatusResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "ReplenishCoinsNetCommand::HandleReplenishCoinsStatusResponse", LogTarget.Console);

            string strMsg;
            if (!IsResponseValidStr(response, error, out strMsg))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, strMsg, LogTarget.Console | LogTarget.File);
                return;
            }

            try
            {
                var replenishCoinsObj = JsonSerializer.CreateDataObj<ReplenishCoinsStatusObj>(response);
                // Only a non-null reply without an error replaces the status held by IBonusData;
                // any other result keeps the earlier one.
                if ((replenishCoinsObj != null) && (!replenishCoinsObj.IsErroneous()))
                {
                    LogHelper.Log(LogOperationType.Trace, replenishCoinsObj.ToString(), LogTarget.Console);

                    var storage = IocManager.Default.Resolve<IBonusData>();
                    storage.ReplenishCoinsStatusObj = replenishCoinsObj;
                }
            }
            catch (Exception e)
            {
                LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in ReplenishCoinsNetCommand::HandleReplenishCoinsStatusResponse!\n", e, LogTarget.Console | LogTarget.File);
            }
        }

        public static void HandleReplenishCoinsRespponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "ReplenishCoinsNetCommand::HandleReplenishCoinsRespponse", LogTarget.Console);

            ReplenishCoinsObj replCoinObj;
            // When the check fails, the error object from IsResponseValid is published so
            // listeners learn that the request ended.
            if (!IsResponseValid(command, response, error, out replCoinObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, replCoinObj.Error, LogTarget.Console | LogTarget.File);
                Singleton<IMessenger, Messenger>.Default.Publish(replCoinObj, suppressOnMainThread: false);
                return;
            }

            try
            {
                // The parsed object is published without an IsErroneous check, so listeners must
                // inspect Error and IsSuccess themselves.
                replCoinObj = JsonSerializer.CreateDataObj<ReplenishCoinsObj>(response);
                if (replCoinObj != null)
                {
                    LogHelper.Log(LogOperationType.Trace, replCoinObj.ToString(), LogTarget.Console);
                }
            }
            catch (Exception e)
            {
                LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in ReplenishCoinsNetCommand::HandleReplenishCoinsRespponse!\n", e, LogTarget.Console | LogTarget.File);
                // A new object with only Error set replaces any partial result, so it reports
                // IsSuccess false and Coins 0.
                replCoinObj = new ReplenishCoinsObj { Error = "There was an exception in ReplenishCoinsNetCommand::HandleReplenishCoinsRespponse!\n" };
            }

			Singleton<IMessenger, Messenger>.Default.Publish(replCoinObj, suppressOnMainThread: false);
		}
    }

	#region definition of data object classes used as payload from T

	[JsonDataContract]
    public class ReplenishCoinsObj : BaseDataObj
    {
        public ReplenishCoinsObj()
        {
        }

        /// <summary>
        /// Read from the reply's success field, and the published object carries it to listeners
        /// together with Coins.
        /// </summary>
        [JsonDataMember(Name = "success")]
        public bool IsSuccess { get; set; }

        //amount of added coins if success
		[JsonDataMember(Name = "coins")]
        public int Coins { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[ReplenishCoinsObj]");
            sb.AppendLine("IsSuccess: " + IsSuccess);
            sb.AppendLine("Coins: " + Coins);

            return sb.ToString();
        }
    }

    [JsonDataContract]
    public class ReplenishCoinsStatusObj : BaseDataObj
    {
        public ReplenishCoinsStatusObj()
        {
        }

        //number of current available tries
        [JsonDataMember(Name = "count")]
        public int Count { get; set; }

        //max number of tries allowed
        [JsonDataMember(Name = "max")]
        public int Max { get; set; }

        //amount of milliseconds left to replenish
        [JsonDataMember(Name = "timeLeft")]
        public long TimeLeftMillis { get; set; }

        /// <summary>
        /// True while Count is below Max: Count 2 with Max 3 gives true, and Count 3 with Max 3
        /// gives false. A reply missing both fields leaves both at 0, which gives false.
        /// </summary>
        [JsonDataMemberIgnore]
        public bool IsReplenishCoinsTriesLeft => (Count < Max);

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[ReplenishCoinsStatusObj]");
            sb.AppendLine("Count: " + Count);
            sb.AppendLine("Max: " + Max);
            sb.AppendLine("TimeLeftMillis: " + TimeLeftMillis);

            return sb.ToString();
        }
    }


	#endregion
}
