/*
 * App-request payload for invitations; it adds no state of its own and passes the message and the
 * optional recipients, filters, exclusions, recipient limit, data and title to the base unchanged.
 */
using System.Collections.Generic;
using cyreno.Infr.Client.Common.Slots.Social.Payloads.Requests.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests
{
	public class FBInviteAppRequestPayload : BaseFBAppRequestPayload
	{
		public FBInviteAppRequestPayload(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "") : base(message, to, filters, excludeIds, maxRecipients, data, title)
		{
		}
	}
}
