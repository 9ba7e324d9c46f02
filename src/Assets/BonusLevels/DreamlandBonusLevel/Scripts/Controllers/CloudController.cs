using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Thin wrapper over one ICloudView. All state is read back from the view.
    /// </summary>
    internal class CloudController : ICloudController
    {
        private readonly ICloudView _view;

        public CloudController(ICloudView view)
        {
            _view = view;
        }

        public void DisableInput()
        {
            _view.DisableInput();
        }

        public void EnableInput()
        {
            _view.EnableInput();
        }

        public void Hide()
        {
            _view.Hide();
        }

        public void Show()
        {
            _view.Show();
        }

        /// <summary>
        /// The view keeps the prize until its disappear animation signals the flower under it.
        /// </summary>
        public void OpenCloud(int winAmount, int flowerForOpenIndex, bool isFake)
        {
            _view.OpenCloud(winAmount, flowerForOpenIndex, isFake);
        }

        public void DisappearCloud()
        {
            _view.DisappearCloud();
        }

        public void ExplodeCloud()
        {
            _view.ExplodeCloud();
        }

        public void EnterDefaultIdleState()
        {
            _view.EnterDefaultIdleState();
        }

        public int CloudMatrixId { get { return _view.CloudMatrixId; } }
    }
}
