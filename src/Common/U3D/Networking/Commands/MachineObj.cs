using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    /// <summary>
    /// One machine of the GetMachines reply. Id is the server id that the local slot config keys
    /// on (SlotMachine.SlotServerId); Order is the machine's 1-based place in the lobby. Each
    /// JsonDataMember Name is the key in the server's JSON.
    /// </summary>
    [JsonDataContract]
    public class MachineObj : BaseDataObj
    {
        public MachineObj()
        {
        }

        [JsonDataMember(Name = "id")]
        public int Id { get; set; }

        [JsonDataMember(Name = "order")]
        public int Order { get; set; }

        [JsonDataMember(Name = "name")]
        public string SlotName { get; set; }

        [JsonDataMember(Name = "type")]
        public string MachineType { get; set; }

        /// <summary>
        /// An inactive machine that is shown appears as coming soon in the lobby.
        /// </summary>
        [JsonDataMember(Name = "active")]
        public bool IsActive { get; set; }

        [JsonDataMember(Name = "shown")]
        public bool IsShown { get; set; }

        /// <summary>
        /// The player level from which the machine can be played.
        /// </summary>
        [JsonDataMember(Name = "unlockLvl")]
        public int UnlockedLevel { get; set; }

        /// <summary>
        /// Settable, since GetJackpots replies update it in place.
        /// </summary>
        [JsonDataMember(Name = "jp")]
        public long Jackpot { get; set; }

        [JsonDataMember(Name = "pjp")]
        public PersonalJackpot PersonalJackpot { get; set; }

        /// <summary>
        /// The luck range of the machine's bonus level. The two must differ.
        /// </summary>
        [JsonDataMember(Name = "bonusMin")]
        public int BonusMin { get; set; }

        [JsonDataMember(Name = "bonusMax")]
        public int BonusMax { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[MachineObj]");
            sb.AppendLine("Id: " + Id);
            sb.AppendLine("Order: " + Order);
            sb.AppendLine("SlotName: " + SlotName);
            sb.AppendLine("MachineType: " + MachineType);
            sb.AppendLine("IsActive: " + IsActive);
            sb.AppendLine("IsShown: " + IsShown);
            sb.AppendLine("UnlockedLevel: " + UnlockedLevel);
            sb.AppendLine("Jackpot: " + Jackpot);
            sb.AppendLine("BonusMin: " + BonusMin);
            sb.AppendLine("BonusMax: " + BonusMax);
            return sb.ToString();
        }
    }
}
