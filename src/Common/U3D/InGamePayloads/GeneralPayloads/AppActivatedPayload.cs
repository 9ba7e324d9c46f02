namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads
{
    /// <summary>
    /// Not derived from BaseInGamePayload; a plain holder for a room id and a flag.
    /// </summary>
    public class AppActivatedPayload
    {
        public AppActivatedPayload(int roomId, bool isMemberBonus)
        {
            RoomId = roomId;
            IsMemberBonus = isMemberBonus;
        }

        public int RoomId { get; private set; }

        public bool IsMemberBonus { get; private set; }
    }
}
