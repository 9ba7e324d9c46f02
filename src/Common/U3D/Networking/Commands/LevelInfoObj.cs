using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    /// <summary>
    /// One level of the Level reply: the experience at which the level starts (PreviousXp) and the
    /// one at which it ends (Xp), and the highest bet step it allows.
    /// </summary>
    [JsonDataContract]
    public class LevelInfoObj : BaseDataObj
    {
        public LevelInfoObj()
        {
        }

        [JsonDataMember(Name = "xp")]
        public long Xp { get; set; }

        [JsonDataMember(Name = "prevXp")]
        public long PreviousXp { get; set; }

        [JsonDataMember(Name = "maxBetStep")]
        public int MaxBetStep { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[LevelInfoObj]");
            sb.AppendLine("Xp: " + Xp);
            sb.AppendLine("PreviousXp: " + PreviousXp);
            sb.AppendLine("MaxBetStep: " + MaxBetStep);
            return sb.ToString();
        }
    }
}
