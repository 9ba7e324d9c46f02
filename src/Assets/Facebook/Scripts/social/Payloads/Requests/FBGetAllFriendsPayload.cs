/*
 * Builds a friends-list query payload: the constructor hands the path "me/friends" to the
 * API-query base, and the other constants hold an older query text.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests
{
	public class FBGetAllFriendsPayload : BaseFBApiQueryPayload
	{
		private const string RequestFields = "uid,name,pic_square";
		private const string Order = "+ORDER+BY+first_name+ASC";
		/// <summary>
		/// Joined at compile time with '+' for spaces, it selects uid, name and square picture of
		/// the user's friends, sorted by first name ascending.
		/// </summary>
		public const string RequestFriends = "SELECT+" + RequestFields + "+FROM+user+WHERE+(uid+IN+(" +
		                                     "SELECT+uid2+FROM+friend+WHERE+uid1=me()))" + Order;

		private const string AllFriendsApiQuery = "/fql?q=" + RequestFriends;
		private const string FriendsNewQuery = "me/friends";

		public FBGetAllFriendsPayload()
			: base(FriendsNewQuery)
		{
		}
	}
}
