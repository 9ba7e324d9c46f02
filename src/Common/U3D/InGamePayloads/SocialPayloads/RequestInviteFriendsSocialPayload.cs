using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    /// <summary>
    /// Empty marker payload; its arrival is the request.
    /// </summary>
    public class RequestInviteFriendsSocialPayload : BaseInGamePayload {}
}
