/*
 * Requests collection of a machine's hot-symbol bonus and applies two kinds of hot-symbol reply.
 * CollectHotSymbols sends the machine id. HandleCollectHotSymbolsResponse credits the returned
 * bonus, tells the hot-symbols manager to end that machine's round, and publishes the result on
 * every path. HandleHotSymbolsResponse parses a list of per-machine states and passes it to the
 * same manager. It publishes nothing and stops quietly on invalid or erroneous replies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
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
	public class HotSymbolsNetCommand : SlotsClubNetCommandBase
	{
		#region Public Methods

		/*
		 * Request: http://127.0.0.1:9090/bingoparty/CollectFireBonus.hsp?machine=10
		 * Success Response JSON:
			{
			    "state": {
			        "code": 200,
			        "message": "OK"
			    },
			    "machine": 10,
			    "bonus": 20340
			}
		*/
		public static void CollectHotSymbols(int machineId)
		{
			LogHelper.Log(LogOperationType.Trace, "HotSymbolsNetCommand::CollectHotSymbols");
			var request = CreateServerRequest("CollectFireBonus");

			// Invariant culture keeps the machine id as plain digits; for example, 10 becomes
			// "10".
			request.AddSafeParamToVars("machine", machineId.ToString(CultureInfo.InvariantCulture));

			SendRequest(request);
		}

		public static void HandleHotSymbolsResponse(string command, string response, string error)
		{
			LogHelper.Log(LogOperationType.Trace, "HotSymbolsNetCommand::HandleHotSymbolsResponse");
			string errorMessage;
			// This handler uses the string-only validation, so an invalid reply is logged and
			// dropped without any object being built or published.
			if (!IsResponseValidStr(response, error, out errorMessage))
			{
				LogHelper.LogError(LogOperationType.ServerRespose, errorMessage);
				return;
			}

			try
			{
				var hotSymbolObj = JsonSerializer.CreateDataObj<HotSymbolObj>(response);
				// A reply flagged as erroneous leaves the manager's state unchanged, and nothing
				// else happens.
				if (!hotSymbolObj.IsErroneous())
				{
					LogHelper.Log(LogOperationType.Trace, hotSymbolObj.ToString());

					var hotSymbolsManager = IocManager.Default.Resolve<IHotSymbolsManager>();
					hotSymbolsManager.UpdateHotSymbolObj(hotSymbolObj);
				}
			}
			catch (Exception e)
			{
				LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in HotSymbolsNetCommand::HandleHotSymbolsResponse!\n", e);
			}
		}

		/*
		 * Request: http://127.0.0.1:9090/bingoparty/CollectFireBonus.hsp?machine=10
		 * Success Response JSON:
			{
			    "state": {
			        "code": 200,
			        "message": "OK"
			    },
			    "machine": 10,
			    "bonus": 20340
			}
		*/
		public static void HandleCollectHotSymbolsResponse(string command, string response, string error)
		{
			LogHelper.Log(LogOperationType.Trace, "HotSymbolsNetCommand::HandleCollectHotSymbolsResponse");

			CollectHotSymbolsObj collectHotSymbolsObj;
			// On failure, the object produced by validation is logged and later published as it
			// is.
			if (!IsResponseValid(command, response, error, out collectHotSymbolsObj))
			{
				LogHelper.LogError(LogOperationType.ServerRespose, collectHotSymbolsObj.Error);
			}
			else
			{
				try
				{
					collectHotSymbolsObj = JsonSerializer.CreateDataObj<CollectHotSymbolsObj>(response);
					if (collectHotSymbolsObj != null && !collectHotSymbolsObj.IsErroneous())
					{
						LogHelper.Log(LogOperationType.Trace, collectHotSymbolsObj.ToString());

						// The bonus is credited before EndHotSymbols runs, so the balance already
						// includes it when the round ends. The machine id comes from the reply,
						// not from the request.
						var moneyManager = IocManager.Default.Resolve<IMoneyManager>();
						moneyManager.AddToBalance(collectHotSymbolsObj.Bonus, withAnimation: true);

						var hotSymbolsManager = IocManager.Default.Resolve<IHotSymbolsManager>();
						hotSymbolsManager.EndHotSymbols(collectHotSymbolsObj.MachineId);
					}
				}
				catch (Exception e)
				{
					LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in HotSymbolsNetCommand::HandleCollectHotSymbolsResponse!\n", e);
					// The error text has the exception's string form appended, so the published
					// error carries the exception details.
					collectHotSymbolsObj = new CollectHotSymbolsObj
					{
						Error = "There was an exception in HotSymbolsNetCommand::HandleCollectHotSymbolsResponse!\n" + e
					};
				}
			}
			// Every path reaches this publish, so listeners waiting for the collect result always
			// get an object here.
			Messenger.Default.Publish(collectHotSymbolsObj);
		}

		#endregion
	}

	/// <summary>
	/// Reply of the collect request, naming the machine that paid and its bonus. The int bonus
	/// widens to long when it is added to the balance.
	/// </summary>
	[JsonDataContract]
	public class CollectHotSymbolsObj : BaseDataObj
	{
		#region Properties

		[JsonDataMember(Name = "machine")]
		public int MachineId { get; set; }

		[JsonDataMember(Name = "bonus")]
		public int Bonus { get; set; }

		#endregion
	}

	/// <summary>
	/// Hot-symbol state for several machines, passed whole to the hot-symbols manager.
	/// </summary>
	[JsonDataContract]
	public class HotSymbolObj : BaseDataObj
	{
		#region Properties

		[JsonDataMember(Name = "machines")]
		public List<MachineHotSymbol> Machines { get; set; }

		#endregion
	}

	/// <summary>
	/// One machine's entry: SpinsLeft and BonusPot are ints, Status is the raw server integer, and
	/// Sym and NewSymbol map string keys to float values exactly as received.
	/// </summary>
	[JsonDataContract]
	public class MachineHotSymbol
	{
		#region Properties

		[JsonDataMember(Name = "id")]
		public int Id { get; set; }

		[JsonDataMember(Name = "spinsLeft")]
		public int SpinsLeft { get; set; }

		[JsonDataMember(Name = "pot")]
		public int BonusPot { get; set; }

		[JsonDataMember(Name = "sym")]
		public Dictionary<string, float> Sym { get; set; }

		[JsonDataMember(Name = "status")]
		public int Status { get; set; }

		[JsonDataMember(Name = "newSymbol")]
		public Dictionary<string, float> NewSymbol { get; set; }
		#endregion
	}
}
