/*
 * Response to a permission request; it holds only the raw JSON and an error that defaults to
 * empty.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses
{
	public class FBPermissionRequestResponse : BaseFBResponse
	{
		public FBPermissionRequestResponse(string responseJson, string error = "") : base(responseJson, error)
		{
		}
	}
}
