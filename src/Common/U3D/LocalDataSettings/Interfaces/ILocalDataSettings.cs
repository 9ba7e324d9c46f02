/*
 * Locally saved player settings: the rating flag, last client version, account type and last bet
 * step. It adds save, reset and new-version check operations to the inherited Reset.
 */
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces
{
    public interface ILocalDataSettings : ISessionData
    {
        bool IsUserRatedUs { get; set; }
        string LastClientVersion { get; set; }
        AccountType AccountType { get; set; }
        int LastUserBetStep { get; set; }

        bool IsNewVersion();
        void SaveSettings();
        void ResetLocalSettings();
    }
}
