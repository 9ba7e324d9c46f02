/*
 * Abstract base for the responses to app-request payloads; it only passes the JSON and the error
 * on.
 */
namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base
{
	public abstract class BaseFBAppRequestResponse : BaseFBResponse
	{
		protected BaseFBAppRequestResponse(string responseJson, string error) : base(responseJson, error)
		{
		}
	}
}
