/*
 * Holds two static lists of Protocol command names, one for requests and one for responses; both
 * currently name the bonus pot status and fetch request commands.
 */
using System.Collections.Generic;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.NetworkCore
{
  public class NetworkLogFilter
  {

    public static readonly IList<string> RequestCommandFilter = new List<string>
    {
      Protocol.CmdBonusPotStatus,
      Protocol.CmdFetchRequest,
    };

    public static readonly IList<string> ResponseCommandFilter = new List<string>
    {
      Protocol.CmdBonusPotStatus,
      Protocol.CmdFetchRequest,
    };
  }
}
