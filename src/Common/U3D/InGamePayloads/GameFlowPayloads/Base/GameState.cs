/*
 * Game flow states from Boot through Lobby, Slot and BonusLevel, plus Back.
 */
namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base
{
    public enum GameState
    {
        Boot,
        Login,
        Lobby,
        Slot,
        BonusLevel,
        Back
    }
}
