using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    /// <summary>
    /// Empty marker payload; its type is the whole message.
    /// </summary>
    public class ResetAccountManagerPayload : BaseInGamePayload {}
}
