using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    /// <summary>
    /// Empty marker payload; handlers react to the type alone.
    /// </summary>
    public class LogoutSocialPayload : BaseInGamePayload { }
}
