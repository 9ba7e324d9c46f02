/*
 * Holds a collect bonus pot reply. BonusPotNetCommand adds collected to the player's balance and
 * stores amount as the pot's new Amount. ToString renders both values for the trace log.
 */
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Extensions;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System.Text;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class CollectBonusPotObj : BaseDataObj
    {
        public CollectBonusPotObj() : base()
        {
        }

		[JsonDataMember(Name = "collected")]
		public long Collected { get; set; }

		[JsonDataMember(Name = "amount")]
		public long Amount { get; set; }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.AppendLine("[CollectBonusPotObj]");
			str.AppendLine("Collected: " + this.Collected);
			str.AppendLine("Amount: " + this.Amount);

            return str.ToString();
        }
    }
}
