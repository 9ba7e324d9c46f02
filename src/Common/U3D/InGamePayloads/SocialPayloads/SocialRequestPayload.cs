using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    public class SocialRequestPayload : BaseInGamePayload
    {
        /// <summary>
        /// Keeps the recipients list by reference, so later edits by the sender are visible; null
        /// is not rejected.
        /// </summary>
        public SocialRequestPayload(IList<string> recipients, SocialRequestType socialRequestType)
        {
            Recipients = recipients;
            SocialRequestType = socialRequestType;
        }

        public IList<string> Recipients { get; private set; }

        public SocialRequestType SocialRequestType { get; private set; }
    }
}
