using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;
using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Controller for the wall of bonus diamonds.
    /// </summary>
    internal interface IWallController
    {
        /// <summary>
        /// Invoked to indicate that bonus level game has been end to gameplay.
        /// </summary>
        void BonusLevelGameplayEnded();
        /// <summary>
        /// Invoked to disable wall stones input (e.g. pickaxe is moving).
        /// </summary>
        void DisableWallStonesInput();

        /// <summary>
        /// Invoked to enable wall stones input (e.g. pickaxe isn't moving).
        /// </summary>
        void EnableWallStonesInput();

        /// <summary>
        /// Invoked when all stones left must be shown as burned.
        /// </summary>
        void ChangeAllStonesToBurnedView();

        /// <summary>
        /// Invoked to show stones as fake ones.
        /// </summary>
        /// <param name="fakeWins">win amounts to be shown</param>
        /// <param name="currentLuck">luck indication</param>
        /// <param name="maxLuck">max luck</param>
        void ShowFakeWins(IList<int> fakeWins, double currentLuck, float maxLuck);

        /// <summary>
        /// Invoked to handle wall stone hitting.
        /// </summary>
        /// <param name="wallStoneController">hitted wall stone controller</param>
        void HandleWallStoneHitting(IWallStoneController wallStoneController);

        /// <summary>
        /// Invoked to setup pickaxe controller.
        /// </summary>
        /// <param name="pickaxeController">pickaxe controller</param>
        void SetPickaxeController(IPickaxeController pickaxeController);
    }
}
