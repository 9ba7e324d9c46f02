/*
 * Response to an invite app request: besides the base JSON and error, which defaults to empty, it
 * carries the parsed app-request data that the caller hands in.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses
{
	public class FBInviteResponse : BaseFBAppRequestResponse
	{
		public AppRequestResponseData AppRequestResponseData { get; private set; }

		public FBInviteResponse(AppRequestResponseData appRequestResponseData, string responseJson, string error = "") 
			: base(responseJson, error)
		{
			AppRequestResponseData = appRequestResponseData;
		}
	}
}
