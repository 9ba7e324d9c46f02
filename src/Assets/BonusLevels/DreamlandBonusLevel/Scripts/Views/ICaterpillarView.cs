/*
 * View side of the caterpillar. It exposes its controller and mirrors that controller's idle and
 * smoke state calls.
 */
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    public interface ICaterpillarView
    {
        ICaterpillarController Controller { get; }

        void EnterIdleState();
        void EnterSmokeStateAfterDelay(float delay);
        void EnterSmokeState();
    }
}
