/*
 * Declares Reset, which the user, local settings, game and hot-symbol interfaces all inherit.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Data.Interfaces
{
    public interface ISessionData
    {
        void Reset();
    }
}
