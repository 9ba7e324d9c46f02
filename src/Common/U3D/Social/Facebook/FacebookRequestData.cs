/*
 * Holds the request message text for each social request type, plus a helper that turns a stored
 * integer back into a SocialRequestType.
 */
using System.Collections.Generic;

namespace cyreno.SlotsClub.Common.U3D.Social.Facebook
{
	public class FacebookRequestData
	{
		public FacebookRequestData()
		{
		}

		/// <summary>
		/// Types absent from this map, such as NoType, have no message, so looking them up with the
		/// indexer throws KeyNotFoundException.
		/// </summary>
		public static readonly IDictionary<SocialRequestType, string> RequestMessagesByType = new Dictionary<SocialRequestType, string>
		{
			{ SocialRequestType.CoinsGift, "I have sent you some extra coins!" },
			{ SocialRequestType.SpinGift, "I have sent you some free spins!" },
			
			// social promotion
			{ SocialRequestType.RequestPromotion, "I have sent you some extra coins!" },
			
			{ SocialRequestType.SendKey, "I have sent you some extra coins!" },
			{ SocialRequestType.RequestKey, "I have sent you some extra coins!" },
			
			{ SocialRequestType.RequestInvite, "Spin the most exciting reels on Facebook at Slots Club." },

			// member bonus
			{ SocialRequestType.RequestMemberBonus, "I have sent you some extra coins!" },
		};

		public static SocialRequestType RequestTypeByValue(int value)
		{
			SocialRequestType state;
			try
			{
				state = (SocialRequestType)value;
			}
			catch
			{
				state = SocialRequestType.NoType;
			}
			
			return state;
		}
	}
}
