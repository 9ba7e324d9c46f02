/*
 * Creates the application configuration, fills the shared SystemInfoObj singleton with the client
 * version, and later accepts the remote configuration. The constructor must run before
 * UpdateRemoteConfigData, because that method reads the ConfigurationData and SysInfo the
 * constructor sets up. When a valid remote config arrives, the system info is serialized to JSON
 * and sent to the server as a log entry.
 */
using System;
using System.Globalization;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.AppConfig;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using UnityEngine;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration
{
    public class ConfigurationManager : IConfigurationManager
	{
		#region setup stuff

		public ConfigurationManager()
		{
			Guid = Guid.NewGuid();
			ConfigurationData = new AppConfigData();

			SysInfo = SystemInfoObj.GetInstance();
			// ClientVersion is set before UpdateExtraInfo because the extra-info JSON copies
			// ClientVersion; swapping the two lines would capture the earlier value.
			SysInfo.ClientVersion = ConfigurationData.AppConfigParameters.ClientVersion.ToString(CultureInfo.InvariantCulture);
			SysInfo.UpdateExtraInfo();

			LogHelper.Log(LogOperationType.ObjectCreation, "ConfigurationManager Created!", LogTarget.Console);
			LogHelper.Log(LogOperationType.Trace, "ConfigurationData:\n" + ConfigurationData, LogTarget.Console);
			RuntimePlatform = RuntimePlatform.Android;
			BaseLogger.ClientVersion = ConfigurationData.AppConfigParameters.ClientVersion.ToString(CultureInfo.InvariantCulture);
			Debug.LogWarning(" >> RuntimePlatform: " + RuntimePlatform);
			
		}

		#endregion // setup stuff

		#region IConfigurationManager implementation

		public bool IsDebugMode
		{
			get { return ConfigurationData.AppConfigParameters.DebugParameters.IsDebugMode; }
		}

		public Guid Guid { get; set; }

		public SystemInfoObj SysInfo { get; set; }
		public AppConfigData ConfigurationData { get; set; }

		public RuntimePlatform RuntimePlatform { get; set; }

		#region member methods

		public void UpdateRemoteConfigData(RemoteConfigObj remoteConfigObj)
		{
			ConfigurationData.RemoteAppDataConfig = remoteConfigObj;

			// Copies the debug flag into the static logger setting after the remote config has
			// been stored.
			BaseLogHelper.IsDebugMode = IsDebugMode;

			LogHelper.Log(LogOperationType.Trace, remoteConfigObj.ToString(), LogTarget.Console);

			// An invalid remote config is still stored but triggers no system-info upload;
			// serialization or send failures are logged and swallowed, so the update still
			// completes.
			if (remoteConfigObj.IsValid)
			{
				try
				{
					// get the SysInfo JSON
					string sysinfoJson = JsonSerializer.CreateJson(SysInfo);
					LogNetCommand.SendLogToServer(BRIRENEX.Common.Logging.LogSourceType.SysInfo, sysinfoJson);
				}
				catch (Exception ex)
				{
					LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception at creating system info json!\n", ex, BRIRENEX.Common.Logger.Base.LogTarget.Console | BRIRENEX.Common.Logger.Base.LogTarget.File);
				}
			}
		}
		#endregion // member methods

		#endregion // IConfigurationManager implementation
    }
}
