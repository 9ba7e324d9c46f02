using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SidebarPayloads.Base
{
    /// <summary>
    /// Shared base for sidebar payloads; adds no members of its own.
    /// </summary>
    public class BaseSidebarPayload : BaseInGamePayload {}
}
