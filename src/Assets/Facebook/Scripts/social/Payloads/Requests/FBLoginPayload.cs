/*
 * Login payload holding the permission scopes to ask for.
 */
using cyreno.Infr.Client.Common.Slots.Social.Payloads.Requests.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests
{
	public class FBLoginPayload : BaseFBRequestPayload
	{
		public FBLoginPayload(string[] scope)
		{
			Scope = scope;
		}

		public string[] Scope { get; private set; }

		/// <summary>
		/// Joins the scopes with commas, e.g. {"email","user_friends"} gives "email,user_friends";
		/// a null Scope makes string.Join throw.
		/// </summary>
		public string ScopeString
		{
			get { return string.Join(",", Scope); }
		}
	}
}
