/*
 * Parses a raw server reply and routes it to INetworkClientCore by command name. A reply may be
 * one JSON object or an array of objects. The "cmd" field of each object selects the handler, and
 * the object is re-serialized on its own before it is passed on, so one reply can dispatch several
 * commands in array order. Empty responses, reported errors, null parse results and any exception
 * become an error call for the original responseCmd with a null response.
 */
using System;
using cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers.Base;

using BRIRENEX.Common;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Network.Interfaces;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers
{
    public class SlotsClubPrimaryServerResponseHandler : BaseResponseHandler, IPrimaryServerResponseHandler
    {
        public void HandleServerResponse(string responseCmd, string response, string error)
        {
            try
            {
                // A non-empty error takes priority even when a response body is present, and the
                // body is then discarded.
                if (response.IsNullOrEmpty() || !error.IsNullOrEmpty())
                {
                    PublishErroneousNetworkEvent(responseCmd, error);
                    return;
                }

                var dataObj = JsonSerializer.CreateDataObj(response);

                if (dataObj == null)
                {
                    PublishErroneousNetworkEvent(responseCmd, "deserialized data is null");
                    return;
                }

                if (dataObj.IsArray)
                {
                    // Each element is dispatched separately. If one throws, the catch below
                    // reports the whole reply as failed under responseCmd, even though elements
                    // already dispatched stay handled and later ones are skipped.
                    foreach (JsonData item in dataObj.GetArray())
                    {
                        var cmd = item["cmd"];
                        var cmdString = cmd.ToString();
                        var responseString = item.ToJson();
                        InternalHandleJsonResponse(cmdString, responseString, error);
                    }
                }
                else if (dataObj.IsObject)
                {
                    var root = dataObj;
                    var cmd = root["cmd"];
                    var cmdString = cmd.ToString();
                    var responseString = root.ToJson();

                    // error is empty here because of the check at the top.
                    InternalHandleJsonResponse(cmdString, responseString, error);
                }
                else
                {
                    // Bare scalars such as a string or a number are rejected and reported through
                    // the catch block.
                    throw new JsonException("Wrong Json object type!");
                }
            }
            catch (Exception e)
            {
                // The message includes the full response and the exception text, and it is also
                // what the command's handler receives as its error.
                string msg = string.Format("Error at handling generic server response! command = {0}, response = {1}, {2}", responseCmd, response, e);
               
                LogHelper.LogException(LogOperationType.ServerRespose, msg, e, LogTarget.Console | LogTarget.File);
                PublishErroneousNetworkEvent(responseCmd, msg);
            }
        }

        /// <summary>
        /// Commands with no registered handler are only logged, and their data is dropped.
        /// </summary>
        private void InternalHandleJsonResponse(string command, string response, string error)
        {
            var networkClientCore = IocManager.Default.Resolve<INetworkClientCore>();

            if (networkClientCore.CanHandle(command))
            {
                networkClientCore.Handle(command, response, error);
            }
            else
            {
                LogHelper.LogError(LogOperationType.ServerRespose, string.Format("Handler for command {0} doesn't exists", command), LogTarget.Console | LogTarget.File);
            }
        }

        /// <summary>
        /// A registered handler receives a null response with the message as its error. If no
        /// handler is registered for responseCmd, the failure only goes to the console log.
        /// </summary>
        private static void PublishErroneousNetworkEvent(string responseCmd, string errorMessage)
        {
            var networkClientCore = IocManager.Default.Resolve<INetworkClientCore>();

            if (networkClientCore.CanHandle(responseCmd))
            {
                networkClientCore.Handle(responseCmd, null, errorMessage);
            }
            else
            {
                LogHelper.LogError(LogOperationType.ServerRespose, "PublishErroneousNetworkEvent: error! event is NOT valid! responseCmd = " + responseCmd, LogTarget.Console);
            }
        }
    }
}
