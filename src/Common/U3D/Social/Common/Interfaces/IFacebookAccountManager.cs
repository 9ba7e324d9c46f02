/*
 * Extends ISocialManager with a read-only deep link string and MeRequestData.
 */
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook;

namespace cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces
{
    public interface IFacebookAccountManager : ISocialManager
    {
        string DeepLinkStr { get; }
        MeRequestData MeRequestData { get; }
    }
}
