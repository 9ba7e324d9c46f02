/*
 * Holds the authentication reply parsed from JSON. It maps keys such as cid, scsig, new_player,
 * update_available and request onto properties of a BaseDataObj, and renders a multi-line dump for
 * logging.
 */
using BRIRENEX.Common.Serialization.Json;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System.Text;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class AuthResponseObj : BaseDataObj
    {
        public AuthResponseObj() : base()
        {
        }

        [JsonDataMember(Name = "cid")]
        public string Cid { get; set; }

        [JsonDataMember(Name = "scsig")]
        public string Scsig { get; set; }

        [JsonDataMember(Name = "encryptedCid")]
        public string EncryptedCid { get; set; }

        [JsonDataMember(Name = "new_player")]
        public bool IsNewPlayer { get; set; }

        [JsonDataMember(Name = "update_available")]
        public bool IsUpdateAvailable { get; set; }

        [JsonDataMember(Name = "request")]
        public string RequestServer { get; set; }

        /// <summary>
        /// Writes one labeled line per field under an [AuthResponseObj] header. EncryptedCid is
        /// left out of the dump, and null strings print as nothing after their label.
        /// </summary>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.AppendLine("[AuthResponseObj]");
            str.AppendLine("Cid: " + this.Cid);
            str.AppendLine("Scsig: " + this.Scsig);
            str.AppendLine("IsNewPlayer: " + this.IsNewPlayer);
            str.AppendLine("IsUpdateAvailable: " + this.IsUpdateAvailable);
            str.AppendLine("RequestServer: " + this.RequestServer);

            return str.ToString();
        }
    }
}
