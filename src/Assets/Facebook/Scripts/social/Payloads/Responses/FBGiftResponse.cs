/*
 * Response to a gift app request: besides the base JSON and error, which defaults to empty, it
 * carries the gift type and the parsed app-request data that the caller hands in.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses
{
	public class FBGiftResponse : BaseFBAppRequestResponse
	{
		public int GiftType { get; private set; }
		public AppRequestResponseData AppRequestResponseData { get; private set; }

		public FBGiftResponse(int giftType, AppRequestResponseData appRequestResponseData, string responseJson, string error = "")
			: base(responseJson, error)
		{
			GiftType = giftType;
			AppRequestResponseData = appRequestResponseData;
		}
	}
}
