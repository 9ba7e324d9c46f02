/*
 * Abstract base for the responses to API-query payloads; it only passes the JSON and the error on.
 */
namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base
{
	public abstract class BaseFBApiQueryResponse : BaseFBResponse
	{
		protected BaseFBApiQueryResponse(string responseJson, string error) 
			: base(responseJson, error)
		{
		}
	}
}
