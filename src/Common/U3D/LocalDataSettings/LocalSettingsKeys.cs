/*
 * Holds the PlayerPrefs key names used for local settings. Renaming a value means data stored
 * under the old name is no longer read.
 */
namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings
{
    public class LocalSettingsKeys
    {
        public const string UserLastAccount = "LastAccount";
        public const string IsUserRatedUs = "IsUserRatedUs";
        public const string ReplenishRetries = "ReplenishRetries";
        public const string ReplenishRetriesTime = "ReplenishRetriesTime";
        public const string LastVersion = "LastVersion";
        public const string LastUserBetStep = "LastUserBetStep";
    }
}
