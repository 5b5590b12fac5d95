// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer): the
// encoding of the licence-service credentials. The stand-in gives a one-way SHA-256 digest; there
// is no way back.
using System.Security.Cryptography;
using System.Text;

namespace LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer
{
    public static class CLS_Encryption
    {
        /// <summary>The SHA-256 digest of the UTF-8 text, as lower-case hex.</summary>
        public static string Encrypt(string Text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(Text ?? string.Empty)))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
