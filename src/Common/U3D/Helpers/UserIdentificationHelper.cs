namespace cyreno.SlotsClub.Common.U3D.Helpers
{
    /// <summary>
    /// Builds the ids a player is known by. A guest is identified by the device alone; every id
    /// the server keeps is qualified by its network, as "network:id".
    /// </summary>
    public static class UserIdentificationHelper
    {
        private const char NetworkSeparator = ':';

        /// <summary>
        /// The device id without its dashes, so one device always signs in as the same guest.
        /// </summary>
        public static string GenerateGuestUserId(string deviceUniqueIdentifier)
        {
            return deviceUniqueIdentifier.Replace("-", string.Empty);
        }

        /// <summary>
        /// A token derived from the guest id alone, so the server can check the pair.
        /// </summary>
        public static string GenerateGuestToken(string guestUserId)
        {
            return HashCreationHelper.CreatePhpToken(guestUserId.ToCharArray());
        }

        /// <summary>
        /// For example network "2" and id "abc" give "2:abc".
        /// </summary>
        public static string CreateSlotsClubUid(string network, string id)
        {
            return network + NetworkSeparator + id;
        }
    }
}
