/*
 * Holds the command names whose requests and responses are kept out of network logging. Both lists
 * name the same two commands, so each one is filtered in both directions.
 */
using System.Collections.Generic;

namespace cyreno.SlotsClub.Common.U3D.Networking
{
    /// <summary>
    /// Filtering requests & responses which shouldn't be logged
    /// </summary>
    public class NetworkLogFilter
    {
        public static readonly IList<string> RequestCommandFilter = new List<string>(){
            "GetBonusPotStatus",
            "CMD_FETCH_REQUEST"
        };

        public static readonly IList<string> ResponseCommandFilter = new List<string>(){
            "GetBonusPotStatus",
            "CMD_FETCH_REQUEST"
        };
    }
}
