/*
 * Describes one slot machine as read from the XML configuration: its server id, scene names,
 * paytable page count, spin parameters, and three arrays of bonus sounds, named strings and bonus
 * rounds. Each array gets a lookup dictionary that is built on first access and cached in a
 * private field, so later changes to the array are not seen by the lookup. ToString gives a
 * multi-line dump for logs.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
	#region XML stuff

	[XmlRoot(ElementName = "SlotMachine")]
	public class SlotMachine
	{
		[XmlElement(ElementName = "SlotServerId")]
		public int SlotServerId { get; set; }

		[XmlElement(ElementName = "InternalName")]
		public string SlotInternalName { get; set; }

		[XmlElement(ElementName = "IsActive")]
		public bool IsActive { get; set; }

		[XmlElement(ElementName = "IsVisible")]
		public bool IsVisible { get; set; }

		[XmlElement(ElementName = "SlotSceneName")]
		public string SlotSceneName { get; set; }

		[XmlElement(ElementName = "BonusSceneName")]
		public string BonusSceneName { get; set; }

		[XmlElement(ElementName = "PaytablePages")]
		public int PaytablePages { get; set; }

		[XmlElement(ElementName = "SpinSlotMachineParams")]
		public SpinSlotMachineParams SpinParams { get; set; }

		[XmlArray(ElementName = "SlotBonusSoundItems")]
		public SlotBonusSound[] SlotBonusSounds { get; set; }

		/// <summary>
		/// Cache for SlotBonusSoundByKey; it stays null until that getter first runs.
		/// </summary>
		private IDictionary<string, string> _slotBonusSoundByKey;

		[XmlIgnore]
		public IDictionary<string, string> SlotBonusSoundByKey
		{
			get
			{
				if (_slotBonusSoundByKey == null)
				{
					_slotBonusSoundByKey = new Dictionary<string, string>();
					// A null SlotBonusSounds array throws here, and Dictionary.Add throws on a
					// repeated SoundKey, so each key must appear once in the XML; because the
					// field is assigned before the loop, a throw leaves the partly filled
					// dictionary cached.
					foreach (SlotBonusSound sbs in SlotBonusSounds)
					{
						_slotBonusSoundByKey.Add(sbs.SoundKey, sbs.SoundFileName);
					}
				}

				return _slotBonusSoundByKey;
			}
		}

		[XmlArray(ElementName = "SlotStringItems")]
		public SlotMachineStr[] SlotStrings { get; set; }

		private IDictionary<string, string> _slotStringByName;

		[XmlIgnore]
		public IDictionary<string, string> SlotStringByName
		{
			get
			{
				if (_slotStringByName == null)
				{
					_slotStringByName = new Dictionary<string, string>();
					// Same build rule as the sounds lookup: SlotStrings must be present and every
					// Name must be unique.
					foreach (SlotMachineStr slotString in SlotStrings)
					{
						_slotStringByName.Add(slotString.Name, slotString.StringValue);
					}
				}
				return _slotStringByName;
			}
		}

		[XmlArray(ElementName = "SlotBonusRoundItems")]
		public SlotBonusRound[] SlotBonusRounds { get; set; }

		private IDictionary<int, SlotBonusRound> _slotBonusRoundsById;

		[XmlIgnore]
		public IDictionary<int, SlotBonusRound> SlotBonusRoundsById
		{
			get
			{
				if (_slotBonusRoundsById == null)
				{
					_slotBonusRoundsById = new Dictionary<int, SlotBonusRound>();
					// Keyed by SlotBonusRound.Id; a duplicate Id makes Add throw.
					foreach (SlotBonusRound sbr in SlotBonusRounds)
					{
						_slotBonusRoundsById.Add(sbr.Id, sbr);
					}
				}

				return _slotBonusRoundsById;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("SlotMachine:");
			sb.AppendLine("SlotServerId: " + SlotServerId);
			sb.AppendLine("SlotInternalName: " + SlotInternalName);
			sb.AppendLine("SlotSceneName: " + SlotSceneName);
			sb.AppendLine("BonusSceneName: " + BonusSceneName);
			sb.AppendLine("PaytablePages: " + PaytablePages);

			// Null arrays are skipped here, unlike in the lookup getters, so ToString works on a
			// machine whose XML lacks those items; IsActive, IsVisible, SpinParams and the bonus
			// rounds are not printed.
			if (SlotBonusSounds != null)
			{
				sb.AppendLine("SlotBonusSounds: ");

				foreach (SlotBonusSound sbs in SlotBonusSounds)
				{
					sb.AppendLine("slotBonusSound: " + sbs);
				}
			}

			if (SlotStrings != null)
			{
				sb.AppendLine("SlotStrings: ");

				foreach (SlotMachineStr slotString in SlotStrings)
				{
					sb.AppendLine("slotString: " + slotString);
				}
			}

			return sb.ToString();
		}
	}
	#endregion // XML stuff
}
