/*
 * Root of the response types: it keeps the raw JSON and the error text set at construction and
 * renders both as text for logging.
 */
using System.Text;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base
{
	public abstract class BaseFBResponse
	{
		protected BaseFBResponse(string responseJson, string error)
		{
			ResponseJson = responseJson;
			Error = error;
		}

		public string ResponseJson { get; private set; }
		public string Error { get; private set; }

		/// <summary>
		/// Writes a header line, then one line per field; a null field prints as nothing after the
		/// equals sign.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("[BaseFBResponse]");
			sb.AppendLine("ResponseJson = " + ResponseJson);
			sb.AppendLine("Error = " + Error);

			return sb.ToString();
		}
	}
}
