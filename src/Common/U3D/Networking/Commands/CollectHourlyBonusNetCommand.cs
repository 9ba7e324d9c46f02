/*
 * Claims the hourly bonus from the server and routes the reply. A parsed CollectHourlyBonusObj is
 * published through the messenger. Every failure runs one shared routine that publishes a loader
 * payload, opens an error dialog and publishes a payload to restore the hourly bonus counter.
 * CollectHourlyBonus sends only the common parameters added by CreateServerRequest.
 */
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Logger.Base;

using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SidebarPayloads;
using System;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class CollectHourlyBonusNetCommand : SlotsClubNetCommandBase
    {
        public CollectHourlyBonusNetCommand() : base()
        {
        }

        #region Command Senders
        public static void CollectHourlyBonus()
        {
            LogHelper.Log(LogOperationType.Trace, "CollectHourlyBonusNetCommand::CollectHourlyBonus");

            BaseServerRequest request = SlotsClubNetCommandBase.CreateServerRequest("CollectHourlyBonus");
			NetCommandBase.SendRequest(request);
        }

        #endregion

        #region Response Handlers

        public static void HandleCollectHourlyBonusResponse(string command, string response, string error)
        {
			LogHelper.Log(LogOperationType.Trace, "CollectHourlyBonusNetCommand::HandleCollectHourlyBonusResponse");

			string serverResponse;
			// A transport error is logged and then passed to the shared failure routine, so the
			// player sees the error dialog.
			if (!NetCommandBase.IsResponseValidStr(response, error, out serverResponse))
			{
				LogHelper.LogError(LogOperationType.ServerRespose, serverResponse, LogTarget.Console | LogTarget.File);
				HandleErrorCollectionHourlyBonus();
			}
			else
            {
                try
                {
                    CollectHourlyBonusObj collectedBonus = JsonSerializer.CreateDataObj<CollectHourlyBonusObj>(response);

                    // Only null is treated as failure here. IsErroneous is not checked, so an
                    // object with Error set is still published like a success.
                    if (collectedBonus != null)
                    {
                        // The object is published before it is logged. An exception from any step
                        // of the try, Publish included, sends control to the failure routine.
                        Singleton<IMessenger, Messenger>.Default.Publish(collectedBonus);

                        LogHelper.Log(LogOperationType.Trace, collectedBonus.ToString());
                    }
                    else
                    {
                        HandleErrorCollectionHourlyBonus();
                    }
                }
                catch (Exception exc)
                {
                    HandleErrorCollectionHourlyBonus();

                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in HandleCollectHourlyBonusResponse!\n", exc, LogTarget.Console | LogTarget.File);
                }
            }
        }

        /// <summary>
        /// Runs for every failure case in the handler. It first publishes the ShowLoaderPayload,
        /// then the high-priority error dialog with code (7001) and an OK button, then
        /// RestoreHourlyBonusCounterPayload.
        /// </summary>
        static void HandleErrorCollectionHourlyBonus()
        {
			Singleton<IMessenger, Messenger>.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));

            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(
                                                                    DialogPriority.High,
                                                                    "Oops",
                                                                    "Something went wrong",
                                                                    "(7001)",
                                                                    "Don’t worry, please try back later.",
                                                                    "OK",
                                                                    false
                                                                ));

			Singleton<IMessenger, Messenger>.Default.Publish(new RestoreHourlyBonusCounterPayload());
        }

        #endregion
    }
}
