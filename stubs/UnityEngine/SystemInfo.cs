// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>The device: a plain Android phone. Its unique identifier is made once and kept in PlayerLoop.DataFolder.</summary>
    public static class SystemInfo
    {
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
        public static string processorType { get { return "ARMv7 VFPv3 NEON"; } }
        public static int processorCount { get { return 4; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
        public static int graphicsShaderLevel { get { return 30; } }
        public static int graphicsPixelFillrate { get { return -1; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static int supportedRenderTargetCount { get { return 1; } }
        public static int supportsStencil { get { return 1; } }
        public static bool supportsVertexPrograms { get { return true; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static string deviceName { get { return "Stand-in phone"; } }
        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static bool supportsAccelerometer { get { return true; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsVibration { get { return true; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static int maxTextureSize { get { return 4096; } }

        /// <summary>Made once per device folder and kept there, so it stays the same between runs.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(PlayerLoop.DataFolder, "device-id");
                if (File.Exists(file))
                {
                    string stored = File.ReadAllText(file).Trim();
                    if (stored.Length > 0)
                    {
                        return stored;
                    }
                }
                string id = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(PlayerLoop.DataFolder);
                File.WriteAllText(file, id);
                return id;
            }
        }
    }
}
