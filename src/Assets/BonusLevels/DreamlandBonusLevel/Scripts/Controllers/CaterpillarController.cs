using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Passes the caterpillar's state changes on to its view, which drives the animator.
    /// </summary>
    internal class CaterpillarController : ICaterpillarController
    {
        private readonly ICaterpillarView _view;

        public CaterpillarController(ICaterpillarView view)
        {
            _view = view;
        }

        public void EnterIdleState()
        {
            _view.EnterIdleState();
        }

        public void EnterSmokeStateAfterDelay(float delay)
        {
            _view.EnterSmokeStateAfterDelay(delay);
        }

        /// <summary>
        /// The smoke animation signals when the smoke has spread, and the clouds come out then.
        /// </summary>
        public void EnterSmokeState()
        {
            _view.EnterSmokeState();
        }
    }
}
