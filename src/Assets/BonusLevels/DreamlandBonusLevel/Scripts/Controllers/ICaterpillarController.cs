/*
 * Caterpillar logic contract: switch to the idle state, or to the smoke state either at once or
 * after a delay.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    public interface ICaterpillarController
    {
        void EnterIdleState();
        void EnterSmokeStateAfterDelay(float delay);
        void EnterSmokeState();
    }
}
