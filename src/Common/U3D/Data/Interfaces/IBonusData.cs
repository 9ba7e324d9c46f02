/*
 * Session data that holds the bonus pot status and the coin replenish status.
 */
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.Data.Interfaces
{
    public interface IBonusData : ISessionData
    {
        BonusPotStatusObj BonusPotStatus { get; set; }

        ReplenishCoinsStatusObj ReplenishCoinsStatusObj { get; set; }
    }
}
