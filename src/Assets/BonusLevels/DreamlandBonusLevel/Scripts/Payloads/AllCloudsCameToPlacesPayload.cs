/*
 * Empty message saying all clouds have landed; the level controller answers by enabling picking.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads
{
    public class AllCloudsCameToPlacesPayload
    {
    }
}
