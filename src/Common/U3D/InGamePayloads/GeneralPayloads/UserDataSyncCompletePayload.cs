using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads
{
    /// <summary>
    /// Empty marker payload; its arrival is the whole message.
    /// </summary>
    public class UserDataSyncCompletePayload : BaseInGamePayload
    {
    }
}
