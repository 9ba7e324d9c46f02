/*
 * One entry of an app-request response's "data" array, reading the "id" and "recipient_id" fields
 * as strings.
 */
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook
{
  [JsonDataContract]
  public class Reciptient
  {
    [JsonDataMember(Name = "id")]
    public string Id { get; set; }

    [JsonDataMember(Name = "recipient_id")]
    public string RecipientId { get; set; }
  }
}
