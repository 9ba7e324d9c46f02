/*
 * Empty message published by CaterpillarView once the smoke has spread; the level controller
 * answers by moving the clouds.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads
{
    public class SmokeIsSpreadedPayload
    {
    }
}
