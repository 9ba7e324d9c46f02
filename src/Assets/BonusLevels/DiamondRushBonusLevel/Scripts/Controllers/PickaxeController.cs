/*
 * Drives the pickaxe for one stone hit at a time. HitWallStone blocks wall input, records the
 * stone, moves the pickaxe to the stone's hit position and starts the hit animation;
 * HandleHitMotionEnded re-enables input and hides the pickaxe. SetWallController must be called
 * before either method, since both use the wall reference.
 */
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    public class PickaxeController : IPickaxeController
    {
        private readonly IPickaxeView _view;
        private IWallStoneController _currentWallStoneController;
        private IWallController _wallController;

        public PickaxeController(IPickaxeView view)
        {
            _view = view;
        }

        private void MovePickaxeToPosition(Vector3 position)
        {
            _view.MovePickaxeToPosition(position);
            _view.Show();
        }

        private void PlayHitWallStoneAnimation()
        {
            _view.TransiteToHitAnimation();
        }

        /// <summary>
        /// The last stone hit; it is not cleared when the motion ends.
        /// </summary>
        public IWallStoneController CurrentWallStoneController
        {
            get { return _currentWallStoneController; }
        }

        public void HandleHitMotionEnded()
        {
            _wallController.EnableWallStonesInput();
            Hide();
        }

        public void SetWallController(IWallController wallController)
        {
            _wallController = wallController;
        }

        public void HitWallStone(IWallStoneController wallStoneController)
        {
            // Input is disabled first so that no other stone can be hit until HandleHitMotionEnded
            // re-enables it.
            _wallController.DisableWallStonesInput();
            Show();
            _currentWallStoneController = wallStoneController;
            MovePickaxeToPosition(wallStoneController.PickaxeHitPosition);
            PlayHitWallStoneAnimation();
        }

        public void Initialize()
        {
        }

        public void Show()
        {
            _view.Show();
        }

        public void Hide()
        {
            _view.Hide();
        }
    }
}
