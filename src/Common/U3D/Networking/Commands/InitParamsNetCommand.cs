/*
 * Applies the server's initialization parameters. HandleInitParamsResponse parses an
 * InitParamsObj, stores it on the shared global network data and then publishes it. Invalid,
 * erroneous or unparsable replies leave the stored parameters as they were and publish nothing.
 */
using System;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	public class InitParamsNetCommand : SlotsClubNetCommandBase
	{
		#region Public Methods

		/* Request Example: InitParams.hsp
		* JSON Response:
		{
		    "bonusIntervalInSec":86400, //in seconds
		    "collectBonusMinAmount": "5000", //in coins
		    "pageSize": 20
		}
		*/
		public static void HandleInitParamsResponse(string command, string response, string error)
		{
			LogHelper.Log(LogOperationType.Trace, "InitParamsNetCommand::HandleInitParamsResponse");

			InitParamsObj initParamsObj;
			// Returns without logging, so a reply that fails validation leaves no trace in this
			// handler.
			if (!IsResponseValid(command, response, error, out initParamsObj))
				return;

			try
			{
				initParamsObj = JsonSerializer.CreateDataObj<InitParamsObj>(response);
				if (initParamsObj != null && !initParamsObj.IsErroneous())
				{
					var networkData = IocManager.Default.Resolve<IGlobalNetworkData>();
					// The parameters are stored before publishing, so listeners that read the
					// global network data already see the new values.
					networkData.InitParams = initParamsObj;

					// Logs the whole network data object, not only the new parameters.
					LogHelper.Log(LogOperationType.Trace, networkData.ToString());
					Messenger.Default.Publish(initParamsObj);
				}
			}
			catch (Exception e)
			{
				LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in InitParamsNetCommand::HandleInitParamsResponse!\n", e);
			}
		}
		#endregion
	}

	[JsonDataContract]
	public class InitParamsObj : BaseDataObj
	{
		#region Properties

		/// <summary>
		/// Measured in seconds; for example, 86400 is one day.
		/// </summary>
		[JsonDataMember(Name = "bonusIntervalInSec")]
		public int BonusIntervalInSec { get; set; }

		[JsonDataMember(Name = "collectBonusMinAmount")]
		public long CollectBonusMinAmount { get; set; }

		[JsonDataMember(Name = "replenishCoinsTimer")]
		public long ReplenishCoinsTimer { get; set; }

		#endregion

		/// <summary>
		/// Lists all three values for trace logging.
		/// </summary>
		public override string ToString()
		{
			var stringBuilder = new StringBuilder();

			stringBuilder.AppendLine("[InitParamsObj]");
			stringBuilder.AppendLine("BonusIntervalInSec: " + BonusIntervalInSec);
			stringBuilder.AppendLine("CollectBonusMinAmount: " + CollectBonusMinAmount);
			stringBuilder.AppendLine("ReplenishCoinsTimer: " + ReplenishCoinsTimer);

			return stringBuilder.ToString();
		}
	}
}
