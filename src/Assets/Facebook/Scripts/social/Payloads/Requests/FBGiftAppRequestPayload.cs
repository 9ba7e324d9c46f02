/*
 * App-request payload for a gift: it passes the message and the optional recipients, filters,
 * exclusions, recipient limit, data and title to the base unchanged, and keeps the caller's gift
 * type alongside them.
 */
using System.Collections.Generic;
using cyreno.Infr.Client.Common.Slots.Social.Payloads.Requests.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests
{
	public class FBGiftAppRequestPayload : BaseFBAppRequestPayload
	{
		public int GiftType { get; private set; }

		public FBGiftAppRequestPayload(int giftType, string message, string[] to = null, List<object> filters = null,
			string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "") : base(message,
			to, filters, excludeIds, maxRecipients, data, title)
		{
			GiftType = giftType;
		}
	}
}
