/*
 * Query payload that asks for the current user's id, name and email as one path, with the field
 * list in its query string.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests
{
	public class FBRequestMePayload : BaseFBApiQueryPayload
	{
		private const string RequestMeApiQuery = "me?fields=id,name,email";

		public FBRequestMePayload() 
			: base(RequestMeApiQuery)
		{
		}
	}
}
