/*
 * Fetches the remote configuration for this device and passes the result to the rest of the
 * client. RequestRemoveConfig sends the device id, client version, sandbox flag and a token
 * computed from the device id. HandleRemoteConfigResponse parses the reply into a RemoteConfigObj
 * and gives a usable one to IConfigurationManager. It then copies the sandbox flag from the
 * updated configuration into IGlobalNetworkData and publishes the object through the messenger. On
 * failure, listeners get a RemoteConfigObj whose Error holds the reason. RemoteConfigObj also
 * offers a validity check and a clock-difference check against the server time.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    using System;
    using System.Text;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Extensions;
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Messaging;
    using BRIRENEX.Common.Network.Commands;
    using BRIRENEX.Common.Network.Interfaces;
    using BRIRENEX.Common.Network.Requests;
    using BRIRENEX.Common.Serialization;
    using BRIRENEX.Common.Serialization.Json;
    using BRIRENEX.Common.Modularity;
    using cyreno.SlotsClub.Common.U3D.CommonBase;
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Configuration;
    using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
    using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
    using cyreno.SlotsClub.Common.U3D.Helpers;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
    using System.Globalization;


    public class RemoteConfigNetCommand : SlotsClubNetCommandBase
    {
        public RemoteConfigNetCommand()
        {
        }

        public static void RequestRemoveConfig()
		{
			LogHelper.Log(LogOperationType.Trace, "RemoteConfigNetCommand::RequestRemoveConfig", LogTarget.Console);

			var serverRequest = CreateServerRequest("CMD_REMOTE_CONFIG");

			LogHelper.Log(LogOperationType.Trace, serverRequest.ToString(), LogTarget.Console);

			var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();

			serverRequest.AddSafeParamToVars("did", configurationManager.SysInfo.DeviceUniqueIdentifier);
			// The version uses the invariant culture so its decimal separator does not depend on
			// the device locale; issandbox uses the bool's default text, "True" or "False".
			serverRequest.AddSafeParamToVars("version", configurationManager.ConfigurationData.AppConfigParameters.ClientVersion.ToString(CultureInfo.InvariantCulture));
			serverRequest.AddSafeParamToVars("issandbox", configurationManager.ConfigurationData.AppConfigParameters.DebugParameters.IsSandbox.ToString());
			// The token is computed from the same device id that is sent as did.
			serverRequest.AddSafeParamToVars("token", HashCreationHelper.CreatePhpToken(configurationManager.SysInfo.DeviceUniqueIdentifier.ToCharArray()));

			SendRequest(serverRequest);
		}

        public static void HandleRemoteConfigResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "RemoteConfigNetCommand::HandleRemoteConfigResponse", LogTarget.Console);

            RemoteConfigObj remConfObj;
            // When the check fails, IsResponseValid supplies an object carrying the error, and
            // that object is published as it is so listeners still get a reply.
            if (!IsResponseValid(command, response, error, out remConfObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, remConfObj.Error, LogTarget.Console | LogTarget.File);
                Singleton<IMessenger, Messenger>.Default.Publish(remConfObj, suppressOnMainThread: false);
                return;
            }

			try
			{
				remConfObj = JsonSerializer.CreateDataObj<RemoteConfigObj>(response);
				// A null result, or one reporting an error, is never applied to the configuration.
				if ((remConfObj != null) && (!remConfObj.IsErroneous()))
				{
					var configManager = IocManager.Default.Resolve<IConfigurationManager>();
                    configManager.UpdateRemoteConfigData(remConfObj);

                    var globalNetData = IocManager.Default.Resolve<IGlobalNetworkData>();
                    // This is read after UpdateRemoteConfigData, so the global network data takes
                    // the sandbox flag from the configuration as just updated.
                    globalNetData.IsSandbox = configManager.ConfigurationData.AppConfigParameters.DebugParameters.IsSandbox;
				}
				else
				{
					var errStr = remConfObj != null ? remConfObj.Error : "initialConfigEvent is null";
					LogHelper.LogError(LogOperationType.ServerRespose, errStr, LogTarget.Console | LogTarget.File);
					// The erroneous object is replaced by a new one that holds only the error
					// text, so none of its other values reach listeners.
					remConfObj = new RemoteConfigObj { Error = errStr };
				}
			}
			catch (Exception e)
			{
				LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in RemoteConfigNetCommand::HandleRemoteConfigResponse!\n", e, LogTarget.Console | LogTarget.File);
				// The exception text is appended to Error so listeners can see the cause.
				remConfObj = new RemoteConfigObj { Error = "There was an exception in RemoteConfigNetCommand::HandleRemoteConfigResponse!\n" + e };
			}

			// The success path and both failure branches above meet here, so every call that gets
			// past the validity check ends with exactly one publish.
			Singleton<IMessenger, Messenger>.Default.Publish(remConfObj, suppressOnMainThread: false);
		}
    }

    [JsonDataContract]
    public class RemoteConfigObj : BaseDataObj
    {
        /// <summary>
        /// Set to DateTime.Now in the constructor; IsTimeCriticalDifferenceExists uses it as the
        /// client's clock reading.
        /// </summary>
        private DateTime _objectCreationTime;

        public RemoteConfigObj()
        {
            _objectCreationTime = DateTime.Now;
        }

        /// <summary>
        /// Counts the whole seconds between the given time and the Unix epoch converted with
        /// ToLocalTime, rounding down: a time 90.7 seconds after that point gives 90.
        /// </summary>
        private int DateTimeToUnixTimeStamp(DateTime dateTime)
        {
            DateTime dt = dateTime;
            DateTime dtDateTime = new DateTime(1970, 1, 1);
            return (int)Math.Floor((dt - dtDateTime.ToLocalTime()).TotalSeconds);
        }

        /// <summary>
        /// True when the creation time and ServerTime, both floored to whole seconds, are two days
        /// or more apart in either direction. For example, 1000000 against 1172800 differ by 172800
        /// and give true, while 1000000 against 1172799 give false.
        /// </summary>
        public bool IsTimeCriticalDifferenceExists()
        {
            var objTime = DateTimeToUnixTimeStamp(_objectCreationTime);
            var servTime = (int)Math.Floor(ServerTime);
            var diff = Math.Abs(objTime - servTime);
            return (diff >= SecondsInTwoDays);
        }

		#region constants

        //2 days = 2 * 24 * 60 * 60 = 172800
        private const double SecondsInTwoDays = 172800d;

        #endregion

		#region properties

        [JsonDataMember(Name = "TraceLevel")]
        public int TraceLevel { get; set; }

        [JsonDataMember(Name = "IsDebugMode")]
        public bool IsDebugMode { get; set; }

        //special operation layer
        [JsonDataMember(Name = "popupBuyDialog")]
        public bool IsPopupBuyDialog { get; set; }

        [JsonDataMember(Name = "special_sale")]
        public bool IsSpecialSale { get; set; }

        [JsonDataMember(Name = "is_sales_layer_enabled")]
        public bool IsSalesLayerEnabled { get; set; }

        [JsonDataMember(Name = "TimeZone")]
        public double ClientTimeZone { get; set; }

        [JsonDataMember(Name = "ServerTime")]
        public double ServerTime { get; set; }

        [JsonDataMember(Name = "ClientVersion")]
        public float ClientVersion { get; set; }

        [JsonDataMember(Name = "MinVersion")]
        public float ClientMinVersion { get; set; }

        /// <summary>
        /// Required by IsValid and read by the two computed properties below.
        /// </summary>
        [JsonDataMember(Name = "Urls")]
        public UrlsParameters Urls { get; set; }

        [JsonDataMember(Name = "Multiplier")]
        public int MoneyMultiplier { get; set; }

        [JsonDataMember(Name = "DuringMaintenance")]
        public bool IsMaintenance { get; set; }

        [JsonDataMember(Name = "MaintenanceImage")]
        public string MaintenanceImg { get; set; }

		#endregion

		#region calculative member properties

		/// <summary>
		/// Not serialized. It is looked up in Urls by name, so Urls must be set before reading it,
		/// or the getter throws a NullReferenceException.
		/// </summary>
		[JsonDataMemberIgnore]
        public string NotificationChannel
        {
            get
            {
                var val = Urls.UrlsByName("NotifyChannel");
                return val;
            }
        }

        [JsonDataMemberIgnore]
        public string TrustedDomain
        {
            get
            {
                var val = Urls.UrlsByName("WpTilesTrustedDomain");
                return val;
            }
        }

        [JsonDataMemberIgnore]
        public bool IsValid
        {
            get
            {
                // Rejects a missing or empty URL list, either version below 1, or a zero
                // multiplier; for example, ClientVersion 1.2 with MinVersion 0.5 is invalid. A
                // negative multiplier passes.
                if ((Urls == null) || (Urls.Urls.IsNullOrEmpty()) || (ClientVersion < 1f) || (ClientMinVersion < 1f) || (MoneyMultiplier == 0))
                {
                    return false;
                }

                return true;
            }
        }

		#endregion

		#region object methods

		/// <summary>
		/// Leaves out ClientTimeZone, ServerTime and ClientMinVersion; the Urls block is appended
		/// only when Urls is set.
		/// </summary>
		public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[RemoteConfigObj]");
            sb.AppendLine("TraceLevel: " + TraceLevel);
            sb.AppendLine("IsDebugMode:" + IsDebugMode);
            sb.AppendLine("IsPopupBuyDialog:" + IsPopupBuyDialog);
            sb.AppendLine("IsSpecialSale:" + IsSpecialSale);
            sb.AppendLine("IsSalesLayerEnabled: " + IsSalesLayerEnabled);
            sb.AppendLine("ClientVersion: " + ClientVersion);
            sb.AppendLine("MoneyMultiplier: " + MoneyMultiplier);
            sb.AppendLine("IsMaintenance: " + IsMaintenance);
            sb.AppendLine("MaintenanceImg: " + MaintenanceImg);
            if (Urls != null)
            {
                sb.AppendLine(Urls.ToString());
            }

            return sb.ToString();
        }

        #endregion
    }
}
