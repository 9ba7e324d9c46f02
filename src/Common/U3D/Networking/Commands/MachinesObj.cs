/*
 * Data contracts for a machine list response. MachinesObj carries the machine entries,
 * featured-game data and an integer bet-step array, each bound to a short JSON key by its
 * JsonDataMember attribute. FeaturedGameData describes the featured game's image, type, action and
 * featured flag.
 */
using System.Collections.Generic;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class MachinesObj : BaseDataObj
    {
        public MachinesObj()
        {
        }

        [JsonDataMember(Name = "machines")]
        public List<MachineObj> Machines { get; set; }

        [JsonDataMember(Name = "fg")]
        public FeaturedGameData FeaturedGameData { get; set; }

        [JsonDataMember(Name = "bst")]
        public int[] BetSteps { get; set; }

        /// <summary>
        /// Builds a debug text with a header and one line per non-null machine. The featured game
        /// and bet steps are left out, and a null or empty list leaves only the two header lines.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[MachinesObj]");

            sb.AppendLine("Machines:");
            if (!Machines.IsNullOrEmpty())
            {
                foreach (var machine in Machines)
                {
                    if (machine == null) continue;
                    sb.AppendLine(machine.ToString());
                }
            }
            return sb.ToString();
        }
    }

    [JsonDataContract]
    public class FeaturedGameData : BaseDataObj
    {
        public FeaturedGameData()
        {
        }
        
        [JsonDataMember(Name = "image_url")]
        public string ImageUrl { get; set; }

        [JsonDataMember(Name = "type")]
        public int Type { get; set; }

        [JsonDataMember(Name = "action")]
        public int Action { get; set; }

        [JsonDataMember(Name = "featured")]
        public bool IsFeatured { get; set; }
    }
}
