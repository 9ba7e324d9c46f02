/*
 * Maps an app-request response: its "data" array becomes a list of Reciptient entries, each
 * pairing an id with a recipient id.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook.Base;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook
{
  [JsonDataContract]
  public class AppRequestResponseData : BaseFacebookResponseData
  {
    [JsonDataMember(Name = "data")]
    public List<Reciptient> Reciptients { get; set; }
  }
}
