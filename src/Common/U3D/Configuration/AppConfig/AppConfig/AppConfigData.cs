using System.IO;
using System.Text;
using System.Xml.Serialization;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.AppConfig
{
    /// <summary>
    /// The app configuration. The local part is read from four XML text assets under
    /// Resources/DataFiles, synchronously and once, when this object is created. The remote part is
    /// set later, when the remote config reply arrives.
    /// </summary>
    public class AppConfigData
    {
        #region Constants

        private const string AppConfigFilePath = "DataFiles/AppConfig";
        private const string AppGameFilePath = "DataFiles/AppGame";
        private const string AppGraphicsFilePath = "DataFiles/AppGraphics";
        private const string SlotMachinesFilePath = "DataFiles/SlotMachines";

        #endregion

        #region setup stuff

        /// <summary>
        /// The slot machine list has its own file. It replaces any &lt;SlotMachines&gt; element
        /// that the game file might carry.
        /// </summary>
        public AppConfigData()
        {
            AppConfigParameters = LoadFromResources<AppConfigParameters>(AppConfigFilePath);
            AppGameParameters = LoadFromResources<AppGameParameters>(AppGameFilePath);
            AppGraphicParameters = LoadFromResources<AppGraphicParameters>(AppGraphicsFilePath);
            AppGameParameters.SlotMachinesData = LoadFromResources<SlotMachinesData>(SlotMachinesFilePath);
        }

        #endregion // setup stuff

        #region Properties

        public AppConfigParameters AppConfigParameters { get; private set; }

        public AppGameParameters AppGameParameters { get; private set; }

        public AppGraphicParameters AppGraphicParameters { get; private set; }

        /// <summary>
        /// Null until the remote config reply has been stored through
        /// IConfigurationManager.UpdateRemoteConfigData.
        /// </summary>
        public RemoteConfigObj RemoteAppDataConfig { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// The path is relative to a Resources folder and has no extension. A missing file throws,
        /// since the game cannot start without its configuration.
        /// </summary>
        private static T LoadFromResources<T>(string path)
        {
            var textAsset = Resources.Load<TextAsset>(path);
            if (textAsset == null)
            {
                throw new FileNotFoundException("App config file not found in Resources: " + path);
            }

            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(textAsset.text))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        #endregion

        #region ovveriden Object methods

        /// <summary>
        /// The remote config is left out; it is dumped on its own when it arrives.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("AppConfigData:");
            sb.AppendLine(string.Empty + AppConfigParameters);
            sb.AppendLine(string.Empty + AppGameParameters);
            sb.AppendLine(string.Empty + AppGraphicParameters);
            return sb.ToString();
        }

        #endregion
    }
}
