namespace cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces
{
    /// <summary>
    /// The social manager for guest accounts, which sign in with the device alone. It adds nothing
    /// to ISocialManager; the separate type lets the account manager resolve it by account type.
    /// </summary>
    public interface IGuestAccountManager : ISocialManager
    {
    }
}
