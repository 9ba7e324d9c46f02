/*
 * Callback signature that carries a response string and an error string.
 */
namespace cyreno.SlotsClub.Common.U3D.Social.Facebook
{
    public delegate void FacebookDefaultCallback(string response, string error);
}
