using System;
using BRIRENEX.Common.Serialization.Json;

namespace BRIRENEX.Common.Logging
{
    /// <summary>
    /// The device and client details sent to the server as the system-info log
    /// (LogSourceType.SysInfo), as one JSON object.
    /// </summary>
    [JsonDataContract]
    public class LogSystemInfo
    {
        [JsonDataMember(Name = "ClientVersion")]
        public string ClientVersion { get; set; }

        [JsonDataMember(Name = "DeviceUniqueIdentifier")]
        public string DeviceUniqueIdentifier { get; set; }

        [JsonDataMember(Name = "StartupTime")]
        public DateTime StartupTime { get; set; }

        [JsonDataMember(Name = "UserName")]
        public string UserName { get; set; }

        #region Device

        [JsonDataMember(Name = "DeviceName")]
        public string DeviceName { get; set; }

        [JsonDataMember(Name = "DeviceModel")]
        public string DeviceModel { get; set; }

        [JsonDataMember(Name = "DeviceType")]
        public SystemDeviceType DeviceType { get; set; }

        [JsonDataMember(Name = "OperatingSystem")]
        public string OperatingSystem { get; set; }

        [JsonDataMember(Name = "ProcessorType")]
        public string ProcessorType { get; set; }

        [JsonDataMember(Name = "ProcessorCount")]
        public int ProcessorCount { get; set; }

        [JsonDataMember(Name = "SystemMemorySize")]
        public int SystemMemorySize { get; set; }

        [JsonDataMember(Name = "SupportsAccelerometer")]
        public bool SupportsAccelerometer { get; set; }

        [JsonDataMember(Name = "SupportsGyroscope")]
        public bool SupportsGyroscope { get; set; }

        [JsonDataMember(Name = "SupportsLocationService")]
        public bool SupportsLocationService { get; set; }

        [JsonDataMember(Name = "SupportsVibration")]
        public bool SupportsVibration { get; set; }

        #endregion

        #region Graphics

        [JsonDataMember(Name = "GraphicsDeviceName")]
        public string GraphicsDeviceName { get; set; }

        [JsonDataMember(Name = "GraphicsDeviceVendor")]
        public string GraphicsDeviceVendor { get; set; }

        [JsonDataMember(Name = "GraphicsDeviceVersion")]
        public string GraphicsDeviceVersion { get; set; }

        [JsonDataMember(Name = "GraphicsDeviceID")]
        public int GraphicsDeviceID { get; set; }

        [JsonDataMember(Name = "GraphicsDeviceVendorID")]
        public int GraphicsDeviceVendorID { get; set; }

        [JsonDataMember(Name = "GraphicsMemorySize")]
        public int GraphicsMemorySize { get; set; }

        [JsonDataMember(Name = "GraphicsShaderLevel")]
        public int GraphicsShaderLevel { get; set; }

        [JsonDataMember(Name = "GraphicsPixelFillrate")]
        public int GraphicsPixelFillrate { get; set; }

        [JsonDataMember(Name = "MaxTextureSize")]
        public int MaxTextureSize { get; set; }

        [JsonDataMember(Name = "SupportedRenderTargetCount")]
        public int SupportedRenderTargetCount { get; set; }

        [JsonDataMember(Name = "SupportsShadows")]
        public bool SupportsShadows { get; set; }

        [JsonDataMember(Name = "SupportsRenderTextures")]
        public bool SupportsRenderTextures { get; set; }

        [JsonDataMember(Name = "SupportsImageEffects")]
        public bool SupportsImageEffects { get; set; }

        [JsonDataMember(Name = "Supports3DTextures")]
        public bool Supports3DTextures { get; set; }

        [JsonDataMember(Name = "SupportsComputeShaders")]
        public bool SupportsComputeShaders { get; set; }

        [JsonDataMember(Name = "SupportsInstancing")]
        public bool SupportsInstancing { get; set; }

        /// <summary>
        /// Stencil buffer bits, as Unity reports them (0 when there is none).
        /// </summary>
        [JsonDataMember(Name = "SupportsStencil")]
        public int SupportsStencil { get; set; }

        [JsonDataMember(Name = "SupportsVertexPrograms")]
        public bool SupportsVertexPrograms { get; set; }

        #endregion
    }
}
