/*
 * Response to the friends-list query; it holds only the raw JSON and an error that defaults to
 * empty.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses
{
	public class FBAllFriendsResponse : BaseFBApiQueryResponse
	{
		public FBAllFriendsResponse(string responseJson, string error = "") : base(responseJson, error)
		{
		}
	}
}
