/*
 * Drives the bonus pot. RequestPotStatus asks the server for the pot's state and CollectBonusPot
 * claims it, while the two handlers parse the replies. A status reply is stored in
 * IBonusData.BonusPotStatus and published. A collect reply overwrites that stored status's Amount,
 * credits the collected sum through IMoneyManager and is published; when anything fails, an error
 * object is published instead. Collecting therefore relies on a status reply having been stored
 * first.
 */
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Logger.Base;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Modularity;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using System;
using BRIRENEX.Common.Extensions;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class BonusPotNetCommand : SlotsClubNetCommandBase
    {
        public BonusPotNetCommand() : base()
        {
        }

        public static void CollectBonusPot(string metricsData)
        {
            BaseServerRequest request = SlotsClubNetCommandBase.CreateServerRequest("CollectBonusPot");
			// metricsData is forwarded unchanged as the mp var.
			request.AddSafeParamToVars("mp", metricsData);
			NetCommandBase.SendRequest(request);
        }

        public static void RequestPotStatus(bool isInSlot)
        {
			LogHelper.Log(LogOperationType.Trace, "BonusPotNetCommand::RequestPotStatus");
			BaseServerRequest request = SlotsClubNetCommandBase.CreateServerRequest("GetBonusPotStatus");

			// Outside a slot the request carries jackpot=true; inside a slot no extra var is sent.
			if (!isInSlot)
			{
				request.AddSafeParamToVars("jackpot", "true");
			}

			NetCommandBase.SendRequest(request);
        }

        #region Response Handlers
        public static void HandleBonusPotStatusResponse(string command, string response, string error)
		{
			LogHelper.Log(LogOperationType.Trace, "BonusPotNetCommand::HandleBonusPotStatusResponse");

			string serverResponse;
			// On an invalid response only the error is logged. Nothing is stored or published, so
			// listeners keep the previous status.
			if (!NetCommandBase.IsResponseValidStr(response, error, out serverResponse))
			{
				LogHelper.LogError(LogOperationType.ServerRespose, serverResponse, LogTarget.Console | LogTarget.File);
			}
			else
			{
				BonusPotStatusObj bonusPot = JsonSerializer.CreateDataObj<BonusPotStatusObj>(response);
				if (bonusPot != null && !bonusPot.IsErroneous())
				{
					// The reply is parsed a second time into raw JsonData because the
					// friendsAmount map is not a declared member. BonusPotStatusObj.FriendsAmount
					// reads it lazily from here.
					bonusPot.JsonDataOrigin = JsonSerializer.CreateDataObj(response);

					IBonusData bonusData = IocManager.Default.Resolve<IBonusData>();
					bonusData.BonusPotStatus = bonusPot;

					LogHelper.Log(LogOperationType.ServerRespose, bonusPot.ToString());

					Singleton<IMessenger, Messenger>.Default.Publish(bonusPot);
				}
			}
        }

        public static void HandleCollectBonusPotStatusResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "BonusPotNetCommand::HandleCollectBonusPotStatusResponse");

            CollectBonusPotObj collectedBonusPot;
            // Unlike the status handler, this one publishes on every path. It publishes either the
            // error object from IsResponseValid, the parsed result as is (which may be null or
            // erroneous), or a failure object built in the catch.
            if (!IsResponseValid(command, response, error, out collectedBonusPot))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, collectedBonusPot.Error, LogTarget.Console | LogTarget.File);
            }
            else
            {
                try
                {
                    collectedBonusPot = JsonSerializer.CreateDataObj<CollectBonusPotObj>(response);

                    if (collectedBonusPot != null && !collectedBonusPot.IsErroneous())
                    {
                        LogHelper.Log(LogOperationType.Trace, collectedBonusPot.ToString());

						IBonusData bonusData = IocManager.Default.Resolve<IBonusData>();
						IMoneyManager moneyManager = IocManager.Default.Resolve<IMoneyManager>();

						// Amount is overwritten before the balance is credited. If no status reply
						// has been stored yet, BonusPotStatus is null, so the exception is thrown
						// before AddToBalance runs and the catch publishes a failure object
						// instead.
						bonusData.BonusPotStatus.Amount = collectedBonusPot.Amount;
						moneyManager.AddToBalance(collectedBonusPot.Collected);
                    }
                }
                catch (Exception exc)
                {
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in BonusPotNetCommand::HandleCollectBonusPotStatusResponse!\n", exc, LogTarget.Console | LogTarget.File);

                    CollectBonusPotObj collectionFailed = new CollectBonusPotObj();
                    collectionFailed.Error = "There was an exception in BonusPotNetCommand::HandleCollectBonusPotStatusResponse!\n" + exc;

                    collectedBonusPot = collectionFailed;
                }
            }

            Singleton<IMessenger, Messenger>.Default.Publish(collectedBonusPot);
        }
        #endregion
    }
}
