/*
 * Reports a Facebook response as failed when it is null or its Error string is non-empty.
 */
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Assets.Common.Scripts.SocialManagers
{
    static class FacebookExtensionMethods
    {
        /// <summary>
        /// An empty Error string counts as success here, which differs from the FBResult overload
        /// further down.
        /// </summary>
        public static bool IsNullOrWithError(this BaseFBResponse result)
        {
            return result == null || !string.IsNullOrEmpty(result.Error);
        }
    }
}
