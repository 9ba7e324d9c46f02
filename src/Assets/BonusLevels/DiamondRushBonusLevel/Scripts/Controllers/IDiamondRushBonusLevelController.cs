using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Per the member docs, Initialize and LaunchLevel each run once, and wins are shown on the
    /// wall before DisableWallInput and ChangeAllStonesToBurnedView.
    /// </summary>
    public interface IDiamondRushBonusLevelController
    {
        /// <summary>
        /// Method should be called auto once after controller creation.
        /// Method initializes all necessary logic inside.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Method should be called for launching all level content.
        /// Method should be called once after controller creation.
        /// </summary>
        void LaunchLevel();

        /// <summary>
        /// Method disables all active wall stones view in the screen.
        /// Method should be called only after bonus actions simulation was showen on the wall.
        /// </summary>
        void DisableWallInput();

        /// <summary>
        /// Method should be called to show fake wins
        /// </summary>
        /// <param name="wins">List of fake wins</param>
        void ShowFakeWins(IList<int> wins, double currentLuck, float maxLuck);

        /// <summary>
        /// Method should be called for changing all wall stone views to burned views.
        /// Method should be called after simulated or real actions was shown in wall.
        /// </summary>
        void ChangeAllStonesToBurnedView();

        /// <summary>
        /// Method should be called after level has ended.
        /// </summary>
        void BonusLevelGameplayEnded();
    }
}
