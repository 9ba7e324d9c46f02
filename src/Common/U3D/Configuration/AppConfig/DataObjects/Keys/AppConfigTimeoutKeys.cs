/*
 * Declares four timeout key names as const strings; callers compiled against them keep the old
 * text until they are rebuilt.
 */
namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects.Keys
{
    public class AppConfigTimeoutKeys
    {
        public const string GeneralTimeout = "GeneralTimeout";
        public const string LoginTimeout = "LoginTimeout";
        public const string AuthTimeout = "AuthTimeout";
        public const string PurchasesStatus = "PurchasesStatus";
    }
}
