/*
 * Declares const string keys for server addresses, documents, purchase endpoints, notification
 * channels and sharing, with blank lines separating these groups. Callers match on the value, not
 * on the constant name, and several values differ from their names.
 */
namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects.Keys
{
    public class AppConfigUrlKeys
    {
        /// <summary>
        /// Most constant names end in Url while their values drop that suffix; UserTraceUrl, for
        /// example, is "UserTrace".
        /// </summary>
        public const string UserTraceUrl = "UserTrace";
        public const string AuthServerUrl = "AuthServer";
        public const string FacebookAuthServerUrl = "FacebookAuthServer";
        public const string IsSyncNeededUrl = "IsSyncNeeded";

        public const string TermsDocUrl = "TermsDoc";
        public const string AboutDocUrl = "AboutDoc";
        public const string SupportUrl = "Support";
        public const string LegalInfoDocUrl = "LegalInfoDoc";
        public const string AssetsServerUrl = "AssetsServer";

        public const string FetchRequestsUrl = "FetchRequests";
        public const string RequestsUrl = "Requests";
        public const string BundlesUrl = "Bundles";

        public const string PurchasePackagesUrl = "PurchasePackages";
        /// <summary>
        /// Name and value are spelled differently here, and the next entries also differ from their
        /// names; only the value is matched.
        /// </summary>
        public const string LoyalityPurchasePackagesUrl = "LoyaltyPurchasePackages";
        public const string SpecialSaleUrl = "SpecialSalePurchasePackages";
        public const string PurchaseHistoryUrl = "PurchaseStoreHistory";
        public const string PurchaseVerificationUrl = "PurchaseVerification";
        public const string PurchaseStoreVerificationUrl = "PurchaseStoreVerification";
        public const string PurchaseStoreLoyaltyVerificationUrl = "PurchaseVerificationLoyalty";

        /// <summary>
        /// The value "NotificationChanel" and the "NotifyChannel" value below are two separate
        /// keys.
        /// </summary>
        public const string NotificationChannel = "NotificationChanel";
        public const string NotifyChannel = "NotifyChannel";
        public const string TrustedDomain = "WpTilesTrustedDomain";

        public const string WpPayPalIpnServiceUrl = "WpPayPalIpnServiceUrl";

        public const string ShareActionUrl = "ShareAction";
        /// <summary>
        /// Unlike the other values, this one is lower case with an underscore.
        /// </summary>
        public const string RateUsUrl = "rate_us";
    }
}
