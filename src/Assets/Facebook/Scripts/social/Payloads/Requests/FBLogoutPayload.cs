/*
 * Logout payload with no data; the payload type alone tells the handler what to do.
 */
using cyreno.Infr.Client.Common.Slots.Social.Payloads.Requests.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests
{
	public class FBLogoutPayload : BaseFBRequestPayload
	{
		public FBLogoutPayload()
		{
		}
	}
}
