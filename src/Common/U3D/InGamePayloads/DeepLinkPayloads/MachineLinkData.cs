using cyreno.SlotsClub.Common.U3D.CommonBase;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DeepLinkPayloads
{
    /// <summary>
    /// The data part of a slot machine deep link, e.g. {"machineId":3}.
    /// </summary>
    [JsonDataContract]
    public class MachineLinkData : BaseDataObj
    {
        [JsonDataMember(Name = "machineId")]
        public int MachineId { get; set; }
    }
}
