/*
 * Login response that adds a cancel flag to the base JSON and error; both the error and the flag
 * default to empty or false.
 */
using System.Text;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses
{
	public class FBLoginResponse : BaseFBResponse
	{
		public bool IsCanceled { get; private set; }

		public FBLoginResponse(string responseJson, string error = "", bool isCanceled = false)
			: base(responseJson, error)
		{
			IsCanceled = isCanceled;
		}

		/// <summary>
		/// Puts the cancel flag under its own header and then appends the base text, so the output
		/// has two header lines.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[FBLoginResponse]");
			sb.AppendLine("IsCanceled = " + IsCanceled);
			sb.Append(base.ToString());
			return sb.ToString();
		}
	}
}
