/*
 * Messenger payload carrying a raw route string; GameRouter decodes it and logs ToString when
 * RouteStr is null or empty.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.Routing
{
	public class GameRouterPayload : BaseInGamePayload
	{
		public GameRouterPayload(string routeStr)
		{
			RouteStr = routeStr;
		}

		public virtual string RouteStr { get; protected set; }

		public override string ToString()
		{
			var str = string.Format("{0}->RouteStr: {1}", typeof(GameRouterPayload), RouteStr);

			return str;
		}
	}
}
