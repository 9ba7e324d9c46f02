/*
 * Holds the hourly bonus reply, where collected is a JSON boolean and bonus a JSON integer.
 * CollectHourlyBonusNetCommand publishes it as it is, and ToString dumps both values for the trace
 * log.
 */
using BRIRENEX.Common.Serialization.Json;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System.Text;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class CollectHourlyBonusObj : BaseDataObj
    {
        public CollectHourlyBonusObj() : base()
        {
        }

        [JsonDataMember(Name = "collected")]
        public bool Collected { get; set; }

		[JsonDataMember(Name = "bonus")]
		public int Bonus { get; set;}

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.AppendLine("[CollectHourlyBonusObj]");
            str.AppendLine("Collected: " + this.Collected);
			str.AppendLine("Bonus: " + this.Bonus);

            return str.ToString();
        }
    }
}
