/*
 * Collects device, graphics and runtime information from Unity into one process-wide object that
 * is serialized to JSON and sent to the server. GetInstance creates the instance on first call and
 * runs Init, which copies Unity's SystemInfo values and then loads or creates a device id
 * persisted in PlayerPrefs. UpdateExtraInfo runs separately and should follow setting
 * ClientVersion, since it snapshots the startup time, version, application paths and quality
 * settings into the ExtraInfo JSON string.
 */
using System;
using System.Threading;
using UnityEngine;
using BRIRENEX.Common.Logging;
using BRIRENEX.Common.Serialization.Json;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Logger.Base;

/**
 * @description
 * Contains:
 * - information about system setup
 * - information about source\game version
 * 
 * Used for sending system setup information to server.
 * */

namespace cyreno.SlotsClub.Common.U3D.Configuration
{
	/// <summary>
	/// Sealed singleton class used for storing all related information regarding the system that the game is running.
	/// The class is sealed because it needs to be a sealed class that has the JsonDataContract attribute for future serialization
	/// </summary>
	[JsonDataContract]
	public sealed class SystemInfoObj : LogSystemInfo
	{
		/// <summary>
		/// PlayerPrefs key under which the device unique identifier persists between runs.
		/// </summary>
		private const string DeviceUniqueIdentifierKey = "DUID";

		private static SystemInfoObj _instance;

		static readonly object Locker = new object();

		/// <summary>
		/// Gets the instance.
		/// </summary>
		public static SystemInfoObj GetInstance()
		{
			// Double-checked lock: the outer check skips locking once the instance exists, and the
			// inner check stops two threads that both saw null from each creating an instance.
			if (_instance == null)
			{
				lock (Locker)
				{
					if (_instance == null)
					{
						_instance = new SystemInfoObj();
						_instance.Init();
					}
				}
			}
			return _instance;
		}

		/// <summary>
		/// Serialized as extra_info; holds the JSON text produced by InternalUpdateExtraInfo, and
		/// keeps its previous value when that method fails.
		/// </summary>
		[JsonDataMember("extra_info")]
		public string ExtraInfo { get; set; }

		#region setup

		private SystemInfoObj()
		{
		}

		/// <summary>
		/// Inits this instance.
		/// </summary>
		public void Init()
		{
			StartupTime = DateTime.Now;

			OperatingSystem = SystemInfo.operatingSystem;
			ProcessorType = SystemInfo.processorType;
			ProcessorCount = SystemInfo.processorCount;
			SystemMemorySize = SystemInfo.systemMemorySize;
			GraphicsMemorySize = SystemInfo.graphicsMemorySize;
			GraphicsDeviceName = SystemInfo.graphicsDeviceName;
			GraphicsDeviceVendor = SystemInfo.graphicsDeviceVendor;
			GraphicsDeviceID = SystemInfo.graphicsDeviceID;
			GraphicsDeviceVendorID = SystemInfo.graphicsDeviceVendorID;
			GraphicsDeviceVersion = SystemInfo.graphicsDeviceVersion;
			GraphicsShaderLevel = SystemInfo.graphicsShaderLevel;
			GraphicsPixelFillrate = SystemInfo.graphicsPixelFillrate;
			SupportsShadows = SystemInfo.supportsShadows;
			SupportsRenderTextures = SystemInfo.supportsRenderTextures;
			SupportsImageEffects = SystemInfo.supportsImageEffects;
			Supports3DTextures = SystemInfo.supports3DTextures;
			SupportsComputeShaders = SystemInfo.supportsComputeShaders;
			SupportsInstancing = SystemInfo.supportsInstancing;
			SupportedRenderTargetCount = SystemInfo.supportedRenderTargetCount;
			SupportsStencil = SystemInfo.supportsStencil;
			SupportsVertexPrograms = SystemInfo.supportsVertexPrograms;
			NpotSupport = SystemInfo.npotSupport;
			DeviceName = SystemInfo.graphicsDeviceName;
			DeviceModel = SystemInfo.deviceModel;
			SupportsAccelerometer = SystemInfo.supportsAccelerometer;
			SupportsLocationService = SystemInfo.supportsLocationService;
			SupportsVibration = SystemInfo.supportsVibration;
			// Goes through DeviceTypeStr, so the Unity enum name is parsed into a SystemDeviceType
			// value; a name that does not parse is logged and DeviceType keeps its prior value.
			DeviceTypeStr = SystemInfo.deviceType.ToString();
			MaxTextureSize = SystemInfo.maxTextureSize;
			UserName = Environment.UserName;
			SupportsGyroscope = SystemInfo.supportsGyroscope;

			// Loads or creates the persisted device id; failures are caught inside the method, so
			// Init continues to the log line.
			InitDeviceUniqueIdentifier();
			Debug.Log(string.Format(">>> [DeviceUniqueIdentifier = '{0}'] <<<", DeviceUniqueIdentifier));
		}

		[JsonDataMemberIgnore]
		public NPOTSupport NpotSupport { get; set; }

		[JsonDataMemberIgnore]
		public string NpotSupportStr
		{
			get
			{
				// Enum.GetName returns null when NpotSupport holds a value with no declared name.
				var result = Enum.GetName(typeof(NPOTSupport), NpotSupport);
				return result;
			}
			set
			{
				try
				{
					// Enum.Parse is case-sensitive here and throws on null, empty or unknown
					// names; the exception is logged and NpotSupport is left unchanged.
					NpotSupport = (NPOTSupport)Enum.Parse(typeof(NPOTSupport), value);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		[JsonDataMemberIgnore]
		public string DeviceTypeStr
		{
			get
			{
				var result = Enum.GetName(typeof(SystemDeviceType), DeviceType);
				return result;
			}
			set
			{
				try
				{
					DeviceType = (SystemDeviceType)Enum.Parse(typeof(SystemDeviceType), value);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		#endregion // setup

		#region member methods

		/// <summary>
		/// Generates a new Device unique identifier(a new guid converted to string)
		/// after trying to get it form PlayerPrefs
		/// </summary>
		private void SetDeviceUniqueIdentifier()
		{
			// Creates a fresh GUID string; InitDeviceUniqueIdentifier persists it, and this method
			// does not.
			DeviceUniqueIdentifier = Guid.NewGuid().ToString();

			LogHelper.Log(LogOperationType.Trace, string.Format("New DeviceUniqueIdentifier = '{0}'.", DeviceUniqueIdentifier),
				LogTarget.Console | LogTarget.File);
		}

		/// <summary>
		/// Initializes the DeviceUniqueIdentifier from player prefs if possible or generate a new one
		/// </summary>
		private void InitDeviceUniqueIdentifier()
		{
			try
			{
				// Three cases: with no key a new id is created; a stored empty value is logged and
				// replaced below; a stored non-empty value is reused unchanged.
				if (!PlayerPrefs.HasKey(DeviceUniqueIdentifierKey))
				{
					// No DUID at all => set it
					SetDeviceUniqueIdentifier();
				}
				else
				{
					// Get existing Duid from player prefs
					DeviceUniqueIdentifier = PlayerPrefs.GetString(DeviceUniqueIdentifierKey);
					if (string.IsNullOrEmpty(DeviceUniqueIdentifier))
					{
						LogHelper.LogError(LogOperationType.Trace, "InitDeviceUniqueIdentifier: Stored 'DeviceUniqueIdentifier' is null\\empty.", LogTarget.Console | LogTarget.File);
					}
					else
					{
						Debug.Log(string.Format("DeviceUniqueIdentifier = '{0}' from 'PlayerPrefs'", DeviceUniqueIdentifier));
					}
				}

				// Check and correct for not unique DUID's
				if (string.IsNullOrEmpty(DeviceUniqueIdentifier))
				{
					// Reached when PlayerPrefs held an empty string; a new GUID replaces it before
					// the save below.
					SetDeviceUniqueIdentifier();
				}

				// Save appended to 'PlayerPrefs' new/original DUID
				PlayerPrefs.SetString(DeviceUniqueIdentifierKey, DeviceUniqueIdentifier);
				// The id is written back on every successful path, so a first run stores the new
				// GUID and later runs read it back; Save writes it out at once instead of waiting
				// for application exit.
				PlayerPrefs.Save();
			}
			catch (Exception e)
			{
				// On any PlayerPrefs failure, Unity's own SystemInfo.deviceUniqueIdentifier is
				// used instead, and that value is not persisted.
				DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
				LogHelper.LogException(LogOperationType.Trace, string.Format("Error in InitDeviceUniqueIdentifier at {0}.", typeof(SystemInfoObj)), e,
					LogTarget.Console | LogTarget.File);
			}
		}

		/// <summary>
		/// Exceptions are logged and not rethrown, so callers such as the ConfigurationManager
		/// constructor always continue.
		/// </summary>
		public void UpdateExtraInfo()
		{
			try
			{
				InternalUpdateExtraInfo();
			}
			catch (Exception ex)
			{
				LogHelper.LogException(LogOperationType.Trace, string.Format("Error while updating 'ExtraInfo' in {0}.", typeof(SystemInfoObj)), ex,
					LogTarget.Console | LogTarget.File);
			}
		}

		private void InternalUpdateExtraInfo()
		{
			JsonData jd = new JsonData();

			// The G format follows the current thread culture, so the same time prints differently
			// on devices with different culture settings.
			jd["StartupTime"] = StartupTime.ToString("G");
			jd["ClientVersion"] = ClientVersion;
			jd["IsEditor"] = Application.isEditor;
			jd["IsWebPlayer"] = Application.isWebPlayer;

			jd["Platform"] = Application.platform.ToString();
			jd["SystemLanguage"] = Application.systemLanguage.ToString();
			jd["ThreadCulture"] = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
			jd["TargetFrameRate"] = Application.targetFrameRate;
			jd["UnityVersion"] = Application.unityVersion;
			jd["InternetReachability"] = Application.internetReachability.ToString();

			jd["AbsoluteURL"] = Application.absoluteURL;
			jd["DataPath"] = Application.dataPath;
			jd["PersistentDataPath"] = Application.persistentDataPath;
			jd["TemporaryCachePath"] = Application.temporaryCachePath;

			jd["QualitySettings_AntiAliasing"] = QualitySettings.antiAliasing;
			jd["QualitySettings_QualityLevel"] = QualitySettings.names[QualitySettings.GetQualityLevel()];

			// The whole object becomes one JSON string, stored as text in ExtraInfo rather than as
			// nested fields.
			ExtraInfo = jd.ToJson();
		}

		#endregion // member methods
	}
}
