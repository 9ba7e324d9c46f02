/*
 * Starts AppsFlyer tracking when the Unity object starts. It sets the key and app ID, reports a
 * launch, and stores the AppsFlyer UID in the shared configuration under "afid". It then sets the
 * currency and customer ID and sends three custom events. Any exception is logged to console and
 * file and skips whatever setup steps remain.
 */
using System;
using System.Globalization;
using cyreno.SlotsClub.Assets.Plugins;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
    /// <summary>
    /// Initializes and prepares AppsFlyer to tracking.
    /// </summary>
    public class AppsFlyerManager: MonoBehaviour
    {
        public void Start()
        {
            try
            {
            #region .Setup 4 AppsFlyer.
                AppsFlyer.SetAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
                AppsFlyer.SetAppID("YOUR_APP_ID");

                // Sends Launch event
                AppsFlyer.TrackAppLaunch();
                LogHelper.Log(LogOperationType.Trace, "=> AppsFlyer.TrackAppLaunch <=", LogTarget.Console);

                var configurationManager = BRIRENEX.Common.Modularity.IocManager.Default.Resolve<IConfigurationManager>();
                // The configuration is resolved from the default IoC container, and an existing
                // "afid" value is overwritten.
                configurationManager.ConfigurationData.AppConfigParameters.Values["afid"] = AppsFlyer.GetAppsFlyerUID();
            #endregion
                // Invariant culture keeps the event's date text in the same format whatever the
                // device locale.
                string dateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

                // sets the currency code for logRevenue
                AppsFlyer.SetCurrencyCode("USD");
                // The customer user ID is the Unity device identifier, so it is the same for every
                // launch on one device.
                AppsFlyer.SetCustomerUserID(SystemInfo.deviceUniqueIdentifier);

                AppsFlyer.TrackEvent("app_launch", dateTime);
                AppsFlyer.TrackEvent("user_name", Environment.UserName);
                AppsFlyer.TrackEvent("device_name", SystemInfo.deviceName);
            }
            catch (Exception exception)
            {
                LogHelper.LogException(LogOperationType.Trace, "Error during AppsFlyer init.", exception, LogTarget.Console | LogTarget.File);
            }
        }
    }
}
