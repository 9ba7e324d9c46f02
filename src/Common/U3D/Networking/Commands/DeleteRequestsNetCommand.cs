/*
 * Asks the server to delete a set of Facebook requests by id. The ids are sent as one JSON string,
 * and the reply is discarded.
 */
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Core;

using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.InGamePayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class DeleteRequestsNetCommand : SlotsClubNetCommandBase
    {
        public DeleteRequestsNetCommand() : base()
        {
        }

        public static void DeleteFacebookRequests(string [] requestIds)
        {
            BaseServerRequest request = SlotsClubNetCommandBase.CreateServerRequest("deleteFBrequest");

            JsonData dataJson = new JsonData();

            // Ids are appended to a JSON array in array order, and the array is then wrapped under
            // an ids key. A null array throws here before anything is sent.
            foreach (string id in requestIds)
            {
                dataJson.Add(id);
            }

            JsonData jData = new JsonData();
            jData["ids"] = dataJson;
            request.AddSafeParamToVars("data", jData.ToJson());
			NetCommandBase.SendRequest(request, HandleDeleteRequestsResponse);
        }

        /// <summary>
        /// Passed as the callback so the reply is consumed; it does nothing with the response or
        /// the error.
        /// </summary>
        private static void HandleDeleteRequestsResponse(string requestCmd, string response, string error)
        {
        }	
    }
}
