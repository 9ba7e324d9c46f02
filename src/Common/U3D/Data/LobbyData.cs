/*
 * Stores the lobby machine list received from the server and looks up machines by order number or
 * id.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Common.U3D.Data {
  [IocTypeMap(typeof(ILobbyData), isSingleton: true, useFactory: false)]
  public class LobbyData : ILobbyData, ISessionData {
    public LobbyData() {
    }

    public MachinesObj ServerMachinesObj {
      get;
      set;
    }
    /// <summary>
    /// Reads through ServerMachinesObj, so this property and both lookups throw
    /// NullReferenceException until it is set, and again after Reset.
    /// </summary>
    public IList<MachineObj> Machines {
      get {
        return ServerMachinesObj.Machines;
      }
    }

    /// <summary>
    /// A linear scan that returns the first machine with a matching Order, or null when none
    /// matches.
    /// </summary>
    public MachineObj GetMachineByOrderNumber(int orderNum) {
      foreach (var machineObj in Machines) {
        if (machineObj.Order == orderNum) {
          return machineObj;
        }
      }

      return null;
    }

    /// <summary>
    /// The same scan by Id; the first match wins if ids repeat.
    /// </summary>
    public MachineObj GetMachineById(int id) {
      foreach (var machineObj in Machines) {
        if (machineObj.Id == id) {
          return machineObj;
        }
      }

      return null;
    }

    public void Reset() {
      ServerMachinesObj = null;
    }
  }
}
