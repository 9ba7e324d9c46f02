using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads
{
    public class LoginResponsePayload : BaseInGamePayload
    {
        /// <summary>
        /// IsLoginCanceled is its own flag and defaults to false, so it is set apart from
        /// IsLoginOk.
        /// </summary>
        public LoginResponsePayload(bool isLoginOk, string userId, string userSig, string error = "", bool isLoginCanceled = false)
        {
            IsLoginOk = isLoginOk;
            UserId = userId;
            UserSig = userSig;
            Error = error;
            IsLoginCanceled = isLoginCanceled;
        }

        public bool IsLoginOk { get; private set; }

        public string UserId { get; private set; }

        public string UserSig { get; private set; }

        public string Error { get; private set; }

        public bool IsLoginCanceled { get; private set; }
    }
}
