/*
 * Message from the flower holder when three flowers of one kind are open; it carries that kind and
 * the win stored on the first matching flower.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads
{
    public class DreamlandCheckpointReachedPayload
    {
        public DreamlandCheckpointReachedPayload(int flowerIndex, int winAmount)
        {
            FlowerIndex = flowerIndex;
            WinAmount = winAmount;
        }

        public int FlowerIndex { get; private set; }
        public int WinAmount { get; private set; }
    }
}
