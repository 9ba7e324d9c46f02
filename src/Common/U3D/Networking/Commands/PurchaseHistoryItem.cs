using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    /// <summary>
    /// One element of the CMD_PURCHASE_HISTORY reply array. Nothing reads a purchase's fields yet,
    /// so none is mapped.
    /// </summary>
    [JsonDataContract]
    public class PurchaseHistoryItem
    {
    }
}
