/*
 * Message describing a revealed item: its board slot, win, kind and fake flag. A mushroom kind
 * counts as a strike, and any other kind is opened as a flower.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads
{
    public class ShowFlowerPayload
    {
        public ShowFlowerPayload(int flowerMatrixId, int winAmount, int flowerIndex, bool isFake)
        {
            FlowerMatrixId = flowerMatrixId;
            WinAmount = winAmount;
            FlowerIndex = flowerIndex;
            IsFake = isFake;
        }

        public int FlowerMatrixId { get; private set; }
        public int WinAmount { get; private set; }
        public int FlowerIndex { get; private set; }
        public bool IsFake { get; private set; }
    }
}
