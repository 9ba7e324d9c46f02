/*
 * Holds the UrlItems array read from JSON and resolves URLs by name through a private dictionary
 * that is built on the first lookup and then cached.
 */
using System;
using System.Collections.Generic;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
	[JsonDataContract]
	public class UrlsParameters
	{
		[JsonDataMember(Name = "UrlItems")]
		public UrlParameters[] Urls { get; set; }

		/// <summary>
		/// An unknown key is logged as an error and yields string.Empty, so an empty result can
		/// mean either a missing key or an empty stored URL.
		/// </summary>
		public string UrlsByName(string urlKey)
		{
			string res = string.Empty;
			if (UrlsByNameDictionary.ContainsKey(urlKey))
			{
				res = UrlsByNameDictionary[urlKey];
			}
			else
			{
				LogHelper.LogError(LogOperationType.Trace, "Error: trying to get a url that is not present in the url dictionary: key: " + urlKey, LogTarget.Console | LogTarget.File);
			}
			return res;
		}

		private IDictionary<string, string> _urlsByName;

		[JsonDataMemberIgnore]
		private IDictionary<string, string> UrlsByNameDictionary
		{
			get
			{
				if (_urlsByName == null)
				{
					_urlsByName = new Dictionary<string, string>();
					// A null Urls array throws here, and a repeated Name makes Add throw.
					foreach (UrlParameters param in Urls)
					{
						_urlsByName.Add(param.Name, param.Url);
					}
				}

				return _urlsByName;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[UrlsParameters]");
			sb.AppendLine("Urls:");
			if (Urls != null)
			{
				foreach (UrlParameters url in Urls)
				{
					// Null items are skipped in the dump, but reading Name from a null item in the
					// lookup builder throws.
					if (url != null)
					{
						sb.AppendLine(url.ToString());
					}
				}
			}
			return sb.ToString();
		}
	}
}
