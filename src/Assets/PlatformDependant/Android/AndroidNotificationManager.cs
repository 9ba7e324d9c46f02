/*
 * Android notification manager, registered in the container and created at registration. Each
 * native call gets the singleton of a Java notification class through its static instance method,
 * and using blocks dispose the Java handles. Registration creates a helper scene object whose
 * component passes the received id to OnIdReceived. That method records the client version, hands
 * the id to the base class and destroys the helper. IsNewChannelNeeded asks for a new registration
 * when no channel is stored or the stored version differs from the current client version.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Notifications;

using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Modularity;

using UnityEngine;

namespace cyreno.SlotsClub.Assets.PlatformDependant.Android {
    [IocTypeMap(typeof(INotificationManager), true, InstantiateOnRegistration = true)]
    public class AndroidNotificationManager : NotificationManagerBase {
        /// <summary>
        /// PlayerPrefs key that holds the client version of the last successful registration.
        /// </summary>
        private const string AppVersionKey = "AndroidNotificationManager.AppVersionKey";
        private const string NotificationManagerJavaClassName = "notifications.NotifyManager";
        private const string NotificationManagerInstanceMethodName = "instance";
        /// <summary>
        /// Helper object that exists only between RetrieveChannelAsync and OnIdReceived.
        /// </summary>
        private GameObject _androidNotificationCallbackObj;

        public override void StoreUserData(string userId, string userSignature) {
            // The class handle and the instance handle are both disposed when the call ends, so
            // each call releases its Java references.
            using (AndroidJavaClass notificationManagerClass = new AndroidJavaClass(NotificationManagerJavaClassName)) {
                using (AndroidJavaObject notificationManagerInstanceJo = notificationManagerClass.CallStatic<AndroidJavaObject>(NotificationManagerInstanceMethodName)) {
                    notificationManagerInstanceJo.Call("storeUserData", userId, userSignature);
                }
            }
        }

        public override void ActivateMemberBonusService(string serviceAddress, int minimumCollectAmount) {
            using (AndroidJavaClass notificationManagerClass = new AndroidJavaClass(NotificationManagerJavaClassName)) {
                using (AndroidJavaObject notificationManagerInstanceJo = notificationManagerClass.CallStatic<AndroidJavaObject>(NotificationManagerInstanceMethodName)) {
                    notificationManagerInstanceJo.Call("activateMemberBonusService", serviceAddress, minimumCollectAmount);
                }
            }
        }

        protected override void RetrieveChannelAsync() {
            // The helper component is bound to this manager and forwards the id it receives to
            // OnIdReceived.
            _androidNotificationCallbackObj = new GameObject(typeof(AndroidNotificationCallback).Name);
            var callback = _androidNotificationCallbackObj.AddComponent<AndroidNotificationCallback>();
            callback.Initialize(this);

            // register for notifications for the sender
            IConfigurationManager configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            // The configured sender id goes to the native registerGcm call; the resulting id
            // arrives later through the helper component.
            string senderId = configurationManager.ConfigurationData.AppConfigParameters.AndroidSenderId;

            using (AndroidJavaClass notificationManagerClass = new AndroidJavaClass(NotificationManagerJavaClassName)) {
                using (AndroidJavaObject notificationManagerInstanceJo = notificationManagerClass.CallStatic<AndroidJavaObject>(NotificationManagerInstanceMethodName)) {
                    notificationManagerInstanceJo.Call("registerGcm", senderId);
                }
            }
        }

        protected override bool IsNewChannelNeeded() {
            //  It is needed ito store Id for new version registration

            IConfigurationManager configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            float clientVersion = configurationManager.ConfigurationData.AppConfigParameters.ClientVersion;
            // A missing stored version reads as 0, so the first run counts as a new version unless
            // the client version is itself 0.
            float appVersion = GetStoredAppVersion();
            bool isNewVersion = (appVersion != clientVersion);

            // Example: with a channel stored and both versions 1.2, no new registration is needed;
            // a client version of 1.3 triggers one.
            bool isNewNeeded = !IsChannelStored() || isNewVersion;
            return isNewNeeded;
        }

        public void OnIdReceived(string regId) {
            // The version is saved before the base class gets the id, so the next
            // IsNewChannelNeeded check treats this version as registered.
            StoreCurrentAppVersion();
            OnChannelRetrieved(regId);

            Object.Destroy(_androidNotificationCallbackObj);
        }

        private void StoreCurrentAppVersion() {
            IConfigurationManager configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
           float appVersion  = configurationManager.ConfigurationData.AppConfigParameters.ClientVersion;

            PlayerPrefs.SetFloat(AppVersionKey, appVersion);
            // Save writes the preferences at once instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }

        private float GetStoredAppVersion() {
            float appVersion = PlayerPrefs.GetFloat(AppVersionKey, 0);
            return appVersion;
        }

        //for test purposes
        public void TestLocalNotification() {
            using (AndroidJavaClass notificationManagerClass = new AndroidJavaClass(NotificationManagerJavaClassName)) {
                using (AndroidJavaObject notificationManagerInstanceJo = notificationManagerClass.CallStatic<AndroidJavaObject>(NotificationManagerInstanceMethodName)) {
                    notificationManagerInstanceJo.Call("testSendMemberBonusNotification");
                }
            }
        }

        // for test purposes
        public void TestPushNotification() {
            using (AndroidJavaClass notificationManagerClass = new AndroidJavaClass(NotificationManagerJavaClassName)) {
                using (AndroidJavaObject notificationManagerInstanceJo = notificationManagerClass.CallStatic<AndroidJavaObject>(NotificationManagerInstanceMethodName)) {
                    notificationManagerInstanceJo.Call("testSendPushNotification");
                }
            }
        }
    }

    /// <summary>
    /// An empty menu path hides this component from the Add Component menu; it is only added from
    /// code.
    /// </summary>
    [AddComponentMenu("")]
    public class AndroidNotificationCallback : MonoBehaviour {
        private AndroidNotificationManager _callback;

        public void Initialize(AndroidNotificationManager callback) {
            _callback = callback;
        }

        /// <summary>
        /// Forwards to the manager passed to Initialize, which must run first.
        /// </summary>
        public void OnIdReceived(string regId) {
            _callback.OnIdReceived(regId);
        }

        public void OnRegistrationError(string error) {
            // Registration errors are only logged here; no retry is made.
            LogHelper.Log(LogOperationType.Trace, "Error at registration of notification id: error:\n" + error, LogTarget.Console);
        }
    }
}
