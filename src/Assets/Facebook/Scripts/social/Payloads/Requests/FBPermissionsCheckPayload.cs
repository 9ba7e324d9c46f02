/*
 * Query payload that gives the API-query base the "me/permissions" path, which lists the current
 * user's granted permissions.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests
{
	public class FBPermissionsCheckPayload : BaseFBApiQueryPayload
	{
		private const string PermissionsApiQuery = "me/permissions";

		public FBPermissionsCheckPayload()
			: base(PermissionsApiQuery)
		{
		}
	}
}
