/*
 * Wraps one IFlowerView as a board slot that can hold a flower or a mushroom: each action goes to
 * the view, and every state property except LastWinAmount is read live from the view.
 */
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    internal class FlowerController : IFlowerController
    {
        private readonly IFlowerView _view;

        public FlowerController(IFlowerView view)
        {
            _view = view;
        }

        public void HideFlower()
        {
            _view.Hide();
        }

        public void Open(int winAmount, int flowerIndex, bool isFake)
        {
            // The win is kept here so the flower holder can report it in the checkpoint message;
            // resetting the slot does not clear it.
            LastWinAmount = winAmount;
            _view.Open(winAmount, flowerIndex, isFake);
        }

        public void OpenMashroom()
        {
            _view.OpenMashroom();
        }

        public void LaughMashroom()
        {
            _view.LaughMashroom();
        }

        public void Blink()
        {
            _view.StartBlinking();
        }

        public void StopBlinking()
        {
            _view.StopBlinking();
        }

        /// <summary>
        /// The holder passes -1 here, and its lookups treat that value as no opened item.
        /// </summary>
        public void ResetOpenedFlowerInformation(int defaultInvalidFlowerIndex)
        {
            _view.ResetOpenedFlowerIndex(defaultInvalidFlowerIndex);
        }

        public int LastWinAmount { get; private set; }
        public bool IsBlinking { get { return _view.IsBlinking; } }
        public bool IsFlowerOpened { get { return _view.IsFlowerOpened; } }
        public int OpenedFlowerIndex { get { return _view.OpenedFlowerIndex; } }
        public int FlowerMatrixId { get { return _view.FlowerMatrixId; } }
    }
}
