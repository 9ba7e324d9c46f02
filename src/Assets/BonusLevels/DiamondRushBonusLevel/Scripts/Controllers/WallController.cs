/*
 * Coordinates the wall's stone controllers. It passes initialization, input toggling, burned-view
 * changes and fake-diamond display on to the stones, and forwards hits to the pickaxe controller.
 * SetWallStoneControllers must run before Initialize or any call that walks the stone list, and
 * SetPickaxeController must run before HandleWallStoneHitting. After BonusLevelGameplayEnded the
 * input toggles do nothing, while burned views and fakes still apply.
 */
using System.Collections.Generic;

using UnityEngine;

using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Types;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Wall of diamonds controller.
    /// </summary>
    internal class WallController : IWallController
    {
        /// <summary>
        /// Wall view.
        /// </summary>
        private readonly IWallView _view;

        /// <summary>
        /// Wall stone controllers.
        /// </summary>
        private IList<IWallStoneController> _controllers;

        /// <summary>
        /// Pickaxe controller.
        /// </summary>
        private IPickaxeController _pickaxeController;

        /// <summary>
        /// Defines whether bonus level gameplay can run.
        /// </summary>
        private bool _canContinueGameplay = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="WallController"/> class.
        /// </summary>
        /// <param name="view">wall view</param>
        internal WallController(IWallView view)
        {
            _view = view;
        }

        #region Logic

        /// <summary>
        /// Invoked to initialize child controllers.
        /// </summary>
        private void InitializeChildControllers()
        {
            // Each stone picks its own random look here, in the order the list was given to
            // SetWallStoneControllers.
            foreach (IWallStoneController controller in _controllers)
            {
                controller.Initialize();
            }
        }
        #endregion

        #region IWallController impelmentation

        public void BonusLevelGameplayEnded()
        {
            // Nothing in this class sets the flag back to true, so stone input stays in whatever
            // state it had when gameplay ended.
            _canContinueGameplay = false;
        }

        public void DisableWallStonesInput()
        {
            // Once gameplay has ended the call returns at once and leaves every stone's input as
            // it was.
            if (!_canContinueGameplay)
            {
                return;
            }

            foreach (IWallStoneController stoneController in _controllers)
            {
                stoneController.DisableInput();
            }
        }

        public void EnableWallStonesInput()
        {
            if (!_canContinueGameplay)
            {
                return;
            }

            foreach (IWallStoneController stoneController in _controllers)
            {
                stoneController.EnableInput();
            }
        }

        /// <summary>
        /// Gets the next stone which isn't broken.
        /// </summary>
        /// <returns>not broken wall stone controller</returns>
        private IWallStoneController GetNextNotBrokenStone()
        {
            // The scan starts from the beginning of the list on each call. It returns the first
            // stone whose IsBroken is false at that moment, or null when every stone is broken or
            // the list is empty.
            foreach (IWallStoneController controller in _controllers)
            {
                if (controller.IsBroken)
                {
                    continue;
                }

                return controller;
            }

            return null;
        }

        /// <summary>
        /// This call is not gated by the gameplay flag, so it still works after
        /// BonusLevelGameplayEnded.
        /// </summary>
        public void ChangeAllStonesToBurnedView()
        {
            foreach (IWallStoneController stoneController in _controllers)
            {
                stoneController.ChangeToBurnedView();
            }
        }

        public void ShowFakeWins(IList<int> fakeWins, double currentLuck, float maxLuck)
        {
            IWallStoneController stoneController = null;

            // Each amount goes to the stone GetNextNotBrokenStone returns at that moment. When it
            // returns null, that amount is skipped instead of failing, and an empty list does
            // nothing.
            foreach (int fakeWin in fakeWins)
            {
                stoneController = GetNextNotBrokenStone();

                if (stoneController == null)
                {
                    continue;
                }

                // The false flag selects the lose text colours. With currentLuck above maxLuck /
                // 2, Diamond may still pick a multiplier: for example, 60 with a pick of 2 gives
                // NonMultipliedWinAmount 30.
                stoneController.ShowFakeDiamond(new Diamond(fakeWin, currentLuck, maxLuck, false));
            }
        }

        public void HandleWallStoneHitting(IWallStoneController wallStoneController)
        {
            // This throws NullReferenceException if SetPickaxeController has not been called yet.
            _pickaxeController.HitWallStone(wallStoneController);
        }

        public void SetPickaxeController(IPickaxeController pickaxeController)
        {
            _pickaxeController = pickaxeController;
        }
        #endregion

        #region IController impelmentation

        public void Initialize()
        {
            InitializeChildControllers();
        }
        #endregion

        /// <summary>
        /// Invoked to set wall stone controllers.
        /// </summary>
        /// <param name="controllers">wall stone controllers</param>
        public void SetWallStoneControllers(IEnumerable<IWallStoneController> controllers)
        {
            // The sequence is copied into a new list, so later changes to the caller's collection
            // are not seen here. Calling this again replaces the whole set.
            _controllers = new List<IWallStoneController>(controllers);
        }
    }
}
