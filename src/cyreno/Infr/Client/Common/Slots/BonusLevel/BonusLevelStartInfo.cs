/*
 * Plain data holder for the values a bonus level starts with: money, minimum bet, lines, room and
 * game type.
 */
namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    public class BonusLevelStartInfo
    {
        public double BonusMoney { get; set; }
        public int MinBet { get; set; }
        public int Lines { get; set; }
        public string RoomName { get; set; }
        public string GameType { get; set; }
    }
}
