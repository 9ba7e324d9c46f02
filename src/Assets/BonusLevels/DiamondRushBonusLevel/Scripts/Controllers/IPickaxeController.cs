/*
 * Contract for the pickaxe logic. It is paired with a wall controller, hits a given wall stone,
 * exposes the stone it is currently on, and is told when the hit motion ends.
 */
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    public interface IPickaxeController
    {
        IWallStoneController CurrentWallStoneController { get; }

        void Initialize();

        void Hide();

        void HitWallStone(IWallStoneController wallStoneController);

        void SetWallController(IWallController wallController);

        void HandleHitMotionEnded();
    }
}
