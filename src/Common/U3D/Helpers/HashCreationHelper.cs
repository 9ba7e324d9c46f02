using System.Security.Cryptography;
using System.Text;

namespace cyreno.SlotsClub.Common.U3D.Helpers
{
    /// <summary>
    /// Builds the tokens the client sends along with device-bound requests, in the form the PHP
    /// side's md5() produces: 32 lower-case hex digits.
    /// </summary>
    public static class HashCreationHelper
    {
        /// <summary>
        /// The characters are hashed as UTF-8. The same input always gives the same token.
        /// </summary>
        public static string CreatePhpToken(char[] data)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(data));

                var sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
