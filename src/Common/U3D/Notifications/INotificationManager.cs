/*
 * Manages the push notification token and whether login has completed. It also handles channel
 * registration, stores user id and signature, and activates a member bonus service with a minimum
 * collect amount.
 */
namespace cyreno.SlotsClub.Common.U3D.Notifications
{
    public interface INotificationManager
    {
        string NotificationToken { get; }
        bool IsTokenRequestPending { get; }
        bool IsNewToken { get; }
        bool IsLoginComplete { get; }

        void LoginComplete();
        void RegisterChannelIfNeededAsync();
        void StoreUserData(string userId, string userSignature);
        void ActivateMemberBonusService(string serviceAddress, int minimumCollectAmount);
    }
}
