/*
 * Session data for the lobby: the server machines object and a machine list with lookups.
 */
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

using System.Collections.Generic;

namespace cyreno.SlotsClub.Common.U3D.Data.Interfaces
{
    public interface ILobbyData : ISessionData
    {
        MachinesObj ServerMachinesObj { get; set; }
        
        IList<MachineObj> Machines { get; }

        /// <summary>
        /// Lookup by order number; the next method looks up by id instead.
        /// </summary>
        MachineObj GetMachineByOrderNumber(int orderNum);

        MachineObj GetMachineById(int id);
    }
}
