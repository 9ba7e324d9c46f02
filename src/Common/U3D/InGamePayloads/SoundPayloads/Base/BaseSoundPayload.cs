using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base
{
    /// <summary>
    /// Shared base for sound payloads; adds no members of its own.
    /// </summary>
    public class BaseSoundPayload : BaseInGamePayload {}
}
