using System;
using System.Text;

namespace cyreno.SlotsClub.Common.U3D.Helpers
{
    /// <summary>
    /// Encodes the texts the client hands to outside services in the form they read.
    /// </summary>
    public static class EncryptionHelper
    {
        /// <summary>
        /// The text is encoded as UTF-8, then as standard Base64.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }
    }
}
