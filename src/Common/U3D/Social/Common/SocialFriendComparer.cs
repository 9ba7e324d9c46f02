/*
 * Compares friend records by Id alone, ignoring name, picture and flags.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Social.Common;

namespace cyreno.SlotsClub.Common.U3D.Social.Common
{
	public class SocialFriendComparer : IEqualityComparer<SocialFriendDataObject>
	{
		public SocialFriendComparer()
		{
		}

		public bool Equals(SocialFriendDataObject a, SocialFriendDataObject b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			if (ReferenceEquals(a, null) ||
				ReferenceEquals(b, null))
			{
				return false;
			}

			// Ordinal string comparison, under which two friends with null Ids count as equal.
			var isEquals = a.Id == b.Id;

			return isEquals;
		}

		public int GetHashCode(SocialFriendDataObject socialFriend)
		{
			// Expects a non-null friend with a non-null Id, and gives equal Ids equal hashes.
			var hashKey = socialFriend.Id.GetHashCode();

			return hashKey;
		}
	}
}
