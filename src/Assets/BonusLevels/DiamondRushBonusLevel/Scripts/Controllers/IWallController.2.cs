using System.Collections.Generic;

using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Member signatures for fake wins, burned view and level end match
    /// IDiamondRushBonusLevelController, so the level controller can forward those calls unchanged.
    /// </summary>
    public interface IWallController
    {
        void SetPickaxeController(IPickaxeController pickaxeController);

        /// <summary>
        /// Takes IEnumerable; a lazy sequence is re-evaluated on each enumeration unless the
        /// implementation copies it.
        /// </summary>
        void SetWallStoneControllers(IEnumerable<IWallStoneController> controllers);

        void Initialize();

        void HandleWallStoneHitting(IWallStoneController wallStoneView);

        void EnableWallStonesInput();

        void DisableWallStonesInput();

        /// <summary>
        /// Method should be called for displaying wall stone's diamonds simultation on the wall.
        /// </summary>
        /// <param name="fakseWins">List of simulated wins</param>
        void ShowFakeWins(IList<int> fakseWins, double currentLuck, float maxLuck);

        /// <summary>
        /// Method should be called to change all wall stones to "already played" view.
        /// </summary>
        void ChangeAllStonesToBurnedView();


        /// <summary>
        /// Method should be called after level has ended.
        /// </summary>
        void BonusLevelGameplayEnded();
    }
}
