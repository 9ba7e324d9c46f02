/*
 * Application configuration contract covering the debug flag, a Guid, system info, config data and
 * the runtime platform. Remote config updates are applied through UpdateRemoteConfigData.
 */
using System;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.AppConfig;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Configuration
{
    public interface IConfigurationManager
    {
        Boolean IsDebugMode { get; }

        Guid Guid { get; set; }

        SystemInfoObj SysInfo { get; set; }

        AppConfigData ConfigurationData { get; set; }

        RuntimePlatform RuntimePlatform { get; set; }

        void UpdateRemoteConfigData(RemoteConfigObj remoteConfigObj);
    }
}
