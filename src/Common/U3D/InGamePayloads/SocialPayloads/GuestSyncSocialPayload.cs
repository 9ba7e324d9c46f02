using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    /// <summary>
    /// Empty marker payload; its type alone is the message.
    /// </summary>
    public class GuestSyncSocialPayload : BaseInGamePayload { }
}
