/*
 * Holds a client session reply parsed from the JSON keys msg, orgCmd and status; it is the data
 * handed to the session dialog payload. ToString writes the three values as labeled lines for
 * logging, with null values printing as nothing after their label.
 */
using BRIRENEX.Common.Serialization.Json;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System.Text;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class ClientSessionObj : BaseDataObj
    {
        public ClientSessionObj() : base()
        {
        }

        [JsonDataMember(Name = "msg")]
        public string Message { get; set; }

        [JsonDataMember(Name = "orgCmd")]
        public string OriginalCmd { get; set; }

        [JsonDataMember(Name = "status")]
        public string Status { get; set; }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.AppendLine("[ClientSessionObj]");
            str.AppendLine("Message: " + Message);
            str.AppendLine("OriginalCmd: " + OriginalCmd);
            str.AppendLine("Status: " + Status);

            return str.ToString();
        }
    }
}
