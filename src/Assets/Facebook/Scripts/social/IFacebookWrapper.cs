/*
 * Contract over the Facebook login state. It exposes the access token and login flag, and requests
 * permissions or a login with permissions through a callback.
 */
using System;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social
{
    public interface IFacebookWrapper
    {
        String AccessToken { get; }
        Boolean IsLoggedIn { get; }

        void RequestPermissions(cyreno.SlotsClub.Common.U3D.Social.Facebook.FacebookDefaultCallback permissionsCallback);
        void DoLoginWithPermissionsRequest(String permissions, cyreno.SlotsClub.Common.U3D.Social.Facebook.FacebookDefaultCallback responseHandler);
    }
}
