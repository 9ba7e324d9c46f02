/*
 * Declares three bonus text key names as const strings, copied into callers at compile time.
 */
namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects.Keys
{
    public class AppConfigStrKeys
    {
        public const string BonusTitle = "BonusTitle";
        public const string BonusTagLine = "BonusTagLine";
        public const string BonusStory = "BonusStory";
    }
}
