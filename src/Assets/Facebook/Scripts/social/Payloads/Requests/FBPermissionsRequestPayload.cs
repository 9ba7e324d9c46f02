/*
 * Payload for asking the user to grant one more permission.
 */
using cyreno.Infr.Client.Common.Slots.Social.Payloads.Requests.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests
{
	public class FBPermissionsRequestPayload : BaseFBRequestPayload
	{
		private const string PublishPermissions = "publish_actions";

		/// <summary>
		/// With no argument, the scope is "publish_actions"; unlike the login payload, it is a
		/// single string.
		/// </summary>
		public FBPermissionsRequestPayload(string scope = PublishPermissions)
		{
			Scope = scope;
		}

		public string Scope { get; private set; }
	}
}
