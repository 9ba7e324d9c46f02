/*
 * Wraps Mixpanel analytics. It covers initialization with a token and persistent distinct id,
 * alias and identity calls, push token registration, login reporting and two test events.
 */
namespace cyreno.SlotsClub.Common.U3D.Mixpanel.Interfaces
{
    public interface IMixpanelManager
    {
        void Intitalize(string mixpanelToken, string persistentDistinctId);
        void SetAlias(string alias);
        void OnNewChannelToken(string token);
        void Indentify(string realUserId);
        void RegisterPushNotifications(string token);
        void OnLogin(bool isNewUser, string encryptedUserId, string pushToken);
        void TestTrackEventSpin(string eventName, int totalBet);
        void TestTrackEventMachineEnter(string eventName, int machineId);
    }
}
