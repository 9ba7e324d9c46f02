/*
 * Response to the permissions query; it holds only the raw JSON and an error that defaults to
 * empty.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses
{
	public class FBPermissionCheckResponse : BaseFBApiQueryResponse
	{
		public FBPermissionCheckResponse(string responseJson, string error = "") : base(responseJson, error)
		{
		}
	}
}
