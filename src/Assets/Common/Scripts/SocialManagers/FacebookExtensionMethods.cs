using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Assets.Common.Scripts.SocialManagers
{
    /// <summary>
    /// One rule for the SDK's results and the responses built from them: a failure is a missing
    /// result or a non-empty Error text; a null or empty Error counts as success.
    /// </summary>
    static class FacebookExtensionMethods
    {
        /// <summary>
        /// True when there is no response or when its Error text is non-empty. An empty Error
        /// string counts as success.
        /// </summary>
        public static bool IsNullOrWithError(this BaseFBResponse result)
        {
            return result == null || !string.IsNullOrEmpty(result.Error);
        }

        /// <summary>
        /// The same rule for an SDK result: true when there is none or its Error text is non-empty.
        /// </summary>
        public static bool IsNullOrWithError(this FBResult result)
        {
            return result == null || !string.IsNullOrEmpty(result.Error);
        }
    }
}
