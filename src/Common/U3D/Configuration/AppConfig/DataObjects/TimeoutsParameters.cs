/*
 * Holds the timeout items and exposes them as a name-to-seconds dictionary that is built on first
 * access and then cached.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
	[XmlRoot(ElementName = "TimeoutParameters")]
	public class TimeoutsParameters
	{
		[XmlArray(ElementName = "TimeoutItems")]
		public TimeoutParameter[] Timeouts { get; set; }

		private IDictionary<string, int> _timeoutsByName;

		[XmlIgnore]
		public IDictionary<string, int> TimeoutsByName
		{
			get
			{
				if (_timeoutsByName == null)
				{
					_timeoutsByName = new Dictionary<string, int>();
					// A null Timeouts array throws here, and a repeated Name makes Add throw;
					// reading a missing name through the returned dictionary's indexer throws
					// KeyNotFoundException.
					foreach (TimeoutParameter timeout in Timeouts)
					{
						_timeoutsByName.Add(timeout.Name, timeout.Seconds);
					}
				}

				return _timeoutsByName;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("TimeoutParameters:");
			if (Timeouts != null)
			{
				foreach (TimeoutParameter param in Timeouts)
				{
					sb.AppendLine("timeout: " + param);
				}
			}

			return sb.ToString();
		}
	}
}
