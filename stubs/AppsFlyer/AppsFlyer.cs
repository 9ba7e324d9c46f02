// Stand-in for the AppsFlyer SDK's Unity plug-in: the SDK is not on these machines. Calls are accepted and logged.
using System;

namespace cyreno.SlotsClub.Assets.Plugins
{
    public static class AppsFlyer
    {
        private static string _appsFlyerUid;

        public static void SetAppsFlyerKey(string key)
        {
            Log("SetAppsFlyerKey " + key);
        }

        public static void SetAppID(string appId)
        {
            Log("SetAppID " + appId);
        }

        public static void TrackAppLaunch()
        {
            Log("TrackAppLaunch");
        }

        public static string GetAppsFlyerUID()
        {
            return _appsFlyerUid ?? (_appsFlyerUid = Guid.NewGuid().ToString("N"));
        }

        public static void SetCurrencyCode(string currencyCode)
        {
            Log("SetCurrencyCode " + currencyCode);
        }

        public static void SetCustomerUserID(string customerUserId)
        {
            Log("SetCustomerUserID " + customerUserId);
        }

        public static void TrackEvent(string eventName, string eventValue)
        {
            Log("TrackEvent " + eventName + " = " + eventValue);
        }

        private static void Log(string message)
        {
            Console.WriteLine("[AppsFlyer] " + message);
        }
    }
}
