/*
 * Query payload for the current user's picture at a given size.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests
{
	public class FBRequestPicturePayload : BaseFBApiQueryPayload
	{
		private const string RequestPictureApiQuery = "me/picture?redirect=false&type=normal&height={0}&width={1}";

		/// <summary>
		/// Height fills {0} and width fills {1}: (100, 50) gives "...&amp;height=100&amp;width=50".
		/// </summary>
		public FBRequestPicturePayload(int height, int width)
			: base(string.Format(RequestPictureApiQuery, height, width))
		{
		}
	}
}
