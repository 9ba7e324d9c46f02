/*
 * Empty message that starts the level controller's move to the next checkpoint, resetting the
 * strike count and clearing the board.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads
{
    public class GoToNextCheckpointPayload
    {
    }
}
