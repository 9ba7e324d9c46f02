using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads.FacebookInternalPayloads.Base
{
    /// <summary>
    /// Shared base for internal social payloads; adds no members.
    /// </summary>
    public class BaseFacebookInternalPayload : BaseInGamePayload { }
}
