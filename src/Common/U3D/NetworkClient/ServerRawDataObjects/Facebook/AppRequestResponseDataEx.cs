/*
 * Turns a parsed app-request reply, which holds a request string and the recipient ids under "to",
 * into an AppRequestResponseData with one Reciptient per id.
 */
using System.Collections.Generic;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook
{
    [JsonDataContract]
    public class AppRequestResponseDataEx
    {
        [JsonDataMember(Name = "to")]
        public List<string> Ids { get; set; }

        [JsonDataMember(Name = "request")]
        public string Request { get; set; }

        /// <summary>
        /// Returns null when Request is null or empty, or when Ids is null or empty; the Request
        /// text itself is not put into the result.
        /// </summary>
        public AppRequestResponseData TransformToRegularVersion()
        {
            if (string.IsNullOrEmpty(Request))
            {
                return null;
            }

            if (Ids == null || Ids.Count <= 0)
            {
                return null;
            }

            var AppRequestResponseData = new AppRequestResponseData();
            AppRequestResponseData.Reciptients = new List<Reciptient>();
            foreach (var id in Ids)
            {
                // Each id fills both Id and RecipientId, so ["a","b"] gives two recipients whose
                // two fields match.
                AppRequestResponseData.Reciptients.Add(new Reciptient { Id = id, RecipientId = id });
            }

            return AppRequestResponseData;
        }
    }
}
