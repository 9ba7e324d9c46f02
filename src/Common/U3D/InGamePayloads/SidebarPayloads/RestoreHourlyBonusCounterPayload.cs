using cyreno.SlotsClub.Common.U3D.InGamePayloads.SidebarPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SidebarPayloads
{
    /// <summary>
    /// Empty sidebar marker payload; its type is the whole message.
    /// </summary>
    public class RestoreHourlyBonusCounterPayload : BaseSidebarPayload {}
}
