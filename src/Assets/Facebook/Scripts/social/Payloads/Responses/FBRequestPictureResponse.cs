/*
 * Response to the picture query; it holds only the raw JSON and an error that defaults to empty.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses
{
	public class FBRequestPictureResponse : BaseFBApiQueryResponse
	{
		public FBRequestPictureResponse(string responseJson, string error = "")
			: base(responseJson, error)
		{
		}
	}
}
