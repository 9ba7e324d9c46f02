using cyreno.Unity.Infrastructure.Purchasing;
using UnityEngine;

namespace BRIRENEX.Common.Billing
{
    /// <summary>
    /// Maps the player the game runs on to its store platform.
    /// </summary>
    public static class TargetPlatformHelper
    {
        /// <summary>
        /// iPhone players give iOS and Windows Phone players give WP. Every other player, the
        /// editor included, counts as Android, the platform this client is built for. Amazon and
        /// Windows Store builds run on players that cannot be told apart here.
        /// </summary>
        public static BillingPlatform CurrentPlatform
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        return BillingPlatform.iOS;
                    case RuntimePlatform.WP8Player:
                        return BillingPlatform.WP;
                    default:
                        return BillingPlatform.Android;
                }
            }
        }
    }
}
