/*
 * Top-level Diamond Rush controller. It wires the wall and pickaxe controllers together and
 * forwards end-of-game and display requests to the wall controller. Initialize must run first: it
 * initializes both children and then gives each a reference to the other, which the pickaxe needs
 * to toggle wall input. LaunchLevel starts background sound through DiamondRushSoundManager.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    public class DiamondRushBonusLevelController : IDiamondRushBonusLevelController
    {
        private readonly IDiamondRushBonusLevelView _view;
        private readonly IWallController _wallController;
        private readonly IPickaxeController _pickaxeController;

        public DiamondRushBonusLevelController(IDiamondRushBonusLevelView view, IWallController wallController, IPickaxeController pickaxeController)
        {
            _view = view;
            _wallController = wallController;
            _pickaxeController = pickaxeController;
        }

        public void SubscribeToViewEvents()
        {
        }

        private void InitializeChildControllers()
        {
            _wallController.Initialize();
            _pickaxeController.Initialize();

            // Cross-linking happens after both Initialize calls; the pickaxe uses its wall
            // reference to disable and re-enable stone input around each hit.
            _wallController.SetPickaxeController(_pickaxeController);
            _pickaxeController.SetWallController(_wallController);
        }

        public void BonusLevelGameplayEnded()
        {
            _wallController.BonusLevelGameplayEnded();
        }

         public void ChangeAllStonesToBurnedView()
        {
            _wallController.ChangeAllStonesToBurnedView();
        }

        /// <summary>
        /// The arguments are passed unchanged to the wall controller.
        /// </summary>
        public void ShowFakeWins(IList<int> fakeWins, double currentLuck, float maxLuck)
        {
            _wallController.ShowFakeWins(fakeWins, currentLuck, maxLuck);
        }

        public void DisableWallInput()
        {
            _wallController.DisableWallStonesInput();
        }

        public void Initialize()
        {
            InitializeChildControllers();
            SubscribeToViewEvents();
        }

        public void LaunchLevel()
        {
            DiamondRushSoundManager.BeginBackgroundSoundPlayback();
        }
    }
}
