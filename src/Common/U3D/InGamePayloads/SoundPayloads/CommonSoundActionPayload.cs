using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class CommonSoundActionPayload : BaseSoundPayload
    {
        /// <summary>
        /// Names a common sound action by event type, fixed at construction.
        /// </summary>
        public CommonSoundActionPayload(CommonSoundActionEventType actionType)
        {
            ActionType = actionType;
        }

        public CommonSoundActionEventType ActionType { get; private set; }
    }
}
