// Stand-in for the Android notifications plug-in (the Java class notifications.NotifyManager over Google Cloud
// Messaging and the device's notifications, which the game reaches through JNI): the plug-in and GCM are not on these
// machines. The engine's JNI stand-in hands the game's calls on that class to this one.
using System;
using com.unity3d.player;
using UnityEngine;

namespace notifications
{
    /// <summary>
    /// The plug-in's calls, by their Java names. registerGcm answers as the plug-in does, with UnitySendMessage to the
    /// game's object "AndroidNotificationCallback" on a later frame (never from inside the call): OnIdReceived with a
    /// registration id made from the sender id and this device, once GCM's round trip has taken its time, or
    /// OnRegistrationError when there is no sender id.
    /// The user data and the member bonus service are kept as given.
    /// </summary>
    public class NotifyManager
    {
        #region Fields

        private const string CallbackObjectName = "AndroidNotificationCallback";

        /// <summary>
        /// Game time that a registration with GCM's servers takes.
        /// </summary>
        private const float RegistrationSeconds = 2f;

        private static readonly NotifyManager Instance = new NotifyManager();

        #endregion

        #region Kept data

        public string UserId { get; private set; }

        public string UserSignature { get; private set; }

        public string MemberBonusServiceAddress { get; private set; }

        public int MinimumCollectAmount { get; private set; }

        #endregion

        #region Plug-in calls

        public static NotifyManager instance()
        {
            return Instance;
        }

        public void registerGcm(string senderId)
        {
            Log("registerGcm " + senderId);
            if (string.IsNullOrEmpty(senderId))
            {
                Send("OnRegistrationError", "INVALID_SENDER");
                return;
            }
            string registrationId = senderId + ":" + SystemInfo.deviceUniqueIdentifier;
            float due = Time.time + RegistrationSeconds;
            Action registered = null;
            registered = () =>
            {
                if (Time.time >= due)
                {
                    PlayerLoop.Ticked -= registered;
                    Send("OnIdReceived", registrationId);
                }
            };
            PlayerLoop.Ticked += registered;
        }

        public void storeUserData(string userId, string userSignature)
        {
            Log("storeUserData " + userId);
            UserId = userId;
            UserSignature = userSignature;
        }

        public void activateMemberBonusService(string serviceAddress, int minimumCollectAmount)
        {
            Log("activateMemberBonusService " + serviceAddress + " " + minimumCollectAmount);
            MemberBonusServiceAddress = serviceAddress;
            MinimumCollectAmount = minimumCollectAmount;
        }

        #endregion

        #region Delivery

        /// <summary>
        /// UnitySendMessage to the game's callback object.
        /// </summary>
        private static void Send(string methodName, string argument)
        {
            UnityPlayer.UnitySendMessage(CallbackObjectName, methodName, argument);
        }

        private static void Log(string message)
        {
            Debug.Log("[android notifications plug-in] " + message);
        }

        #endregion
    }
}
