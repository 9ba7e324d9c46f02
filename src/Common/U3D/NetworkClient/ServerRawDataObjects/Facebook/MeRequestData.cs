/*
 * Holds the user's id, name and email from the "id", "name" and "email" keys, plus the inherited
 * error and cancel fields. ToString writes those three fields one per line and leaves out Error
 * and IsCancelled.
 */
using System;
using System.Text;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook.Base;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook
{
    [JsonDataContract]
    public class MeRequestData : BaseFacebookResponseData
    {
        [JsonDataMember(Name = "id")]
        public String Id { get; set; }

        [JsonDataMember(Name = "name")]
        public string Name { get; set; }

        [JsonDataMember(Name = "email")]
        public string Email { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("ID = " + Id);
            sb.AppendLine("Name = " + Name);
            sb.AppendLine("Email = " + Email);
            return sb.ToString();
        }
    }
}
