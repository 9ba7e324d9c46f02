/*
 * JSON shapes for the admin deposit reply. GetAdminDepositsObj holds a "deposits" list of
 * AdminDepositeObj, each with an id, an amount and a message, which AdminDepositeNetCommand turns
 * into dialogs. ToString writes multi-line dumps, and a null entry is skipped.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System.Collections.Generic;
using System.Text;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class GetAdminDepositsObj : BaseDataObj
    {
        [JsonDataMember(Name = "deposits")]
        public List<AdminDepositeObj> Deposits { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[GetAdminDepositsObj]");
            sb.AppendLine("Deposits:");
            // Only a null list is skipped here, so an empty list still gives the two header lines.
            if (Deposits != null)
            {
                foreach (var depositObj in Deposits)
                {
                    if (depositObj == null)
                    {
                        continue;
                    }
                    sb.AppendLine(depositObj.ToString());
                }
            }

            return sb.ToString();
        }
    }

    [JsonDataContract]
    public class AdminDepositeObj : BaseDataObj
    {
        [JsonDataMember(Name = "id")]
        public int Id { get; set; }

        [JsonDataMember(Name = "amount")]
        public int Amount { get; set; }

        [JsonDataMember(Name = "msg")]
        public string Msg { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[AdminDepositeObj]");
            sb.AppendLine("Id: " + Id);
            sb.AppendLine("Amount: " + Amount);
            sb.AppendLine("Msg: " + Msg);
            return sb.ToString();
        }
    }
}
