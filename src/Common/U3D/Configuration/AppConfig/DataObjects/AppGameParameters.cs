/*
 * Maps the AppGame XML element: login and lobby scene names, win-string settings, a spin count,
 * win thresholds and timings, an array of lobby page titles and a nested slot machine section.
 * LobbyPageTitle items carry their text in a Title attribute, not a child element. Both classes
 * offer ToString for logging.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "AppGame")]
    public class AppGameParameters
    {
        [XmlElement(ElementName = "LoginSceneName")]
        public string LoginSceneName { get; set; }
        [XmlElement(ElementName = "LobbySceneName")]
        public string LobbySceneName { get; set; }

        [XmlElement(ElementName = "WinStringParameters")]
        public WinStringParameters WinStrings { get; set; }

        [XmlElement(ElementName = "RateUsSpinCount")]
        public int RateUsSpinCount { get; set; }

        [XmlElement(ElementName = "MediumWin")]
        public float MediumWin { get; set; }
        [XmlElement(ElementName = "BigWin")]
        public float BigWin { get; set; }
        [XmlElement(ElementName = "BigWinCoinsTime")]
        public float BigWinCoinsTime { get; set; }
        [XmlElement(ElementName = "BigWinCounterTime")]
        public float BigWinCounterTime { get; set; }

        /// <summary>
        /// XmlArray expects a LobbyPageTitles wrapper element, and each LobbyPageTitle child
        /// becomes one array item in document order. A missing wrapper leaves the property null.
        /// </summary>
        [XmlArray(ElementName = "LobbyPageTitles")]
        public LobbyPageTitle[] LobbyPageTitles { get; set; }

        [XmlElement(ElementName = "SlotMachines")]
        public SlotMachinesData SlotMachinesData { get; set; }

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("AppGameParameters:");
            sb.AppendLine("LoginSceneName: " + LoginSceneName);
            sb.AppendLine("LobbySceneName: " + LobbySceneName);

            // Called directly rather than through concatenation, so a missing SlotMachines element
            // makes ToString throw NullReferenceException. WinStrings, the thresholds and
            // LobbyPageTitles are not printed.
            sb.AppendLine(SlotMachinesData.ToString());

            return sb.ToString();
        }

        #endregion
    }

    [XmlRoot(ElementName = "LobbyPageTitle")]
    public class LobbyPageTitle
    {
        [XmlAttribute(AttributeName = "Title")]
        public string Title { get; set; }

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[LobbyPageTitle]");
            sb.AppendLine("Title = " + Title);
            return sb.ToString();
        }
        #endregion
    }
}
