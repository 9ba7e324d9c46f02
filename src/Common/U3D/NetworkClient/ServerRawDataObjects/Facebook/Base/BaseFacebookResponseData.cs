/*
 * Base type for the Facebook reply objects, holding the error text under "error" and the cancel
 * flag under "cancelled".
 */
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook.Base
{
    [JsonDataContract]
    public class BaseFacebookResponseData
    {
        [JsonDataMember(Name = "error")]
        public string Error { get; set; }

        [JsonDataMember(Name = "cancelled")]
        public bool IsCancelled { get; set; }
    }
}
