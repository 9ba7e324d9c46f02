/*
 * Share action codes with explicit, non-contiguous values, so each member keeps its number
 * whatever its position; MemberRankUp is 9999.
 */
namespace cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base
{
    public enum ShareAction
    {
        PlaySlotMachine = 1,
        FreeSpins = 2,
        BigWin = 3,
        BonusLevel = 4,
        MemberBonus = 5,
        LevelUp = 10,
        NewMachineUnlock = 11,
        Jackpot = 14,
        MemberRankUp = 9999
    }
}
