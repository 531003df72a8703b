using System;
using System.Text;
using System.Security.Cryptography;
using PritaNor.Blaise.Data.Factory;

namespace PritaNor.Blaise.Security.Management.DataLayer
{
    /// <summary>
    /// Utility class for generating random salt and salted hash
    /// </summary>
    public static class SaltUtil
    {
        /// <summary>
        /// Method to generate random salt
        /// </summary>
        /// <returns>random salt string</returns>
        public static string GenerateRandomSalt()
        {
            //The Random class is inappropriate for use as a basis for generating
            //passwords, session keys, and other data items that require cryptographic strength
            RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
            // 16 random bytes; Base64 turns them into a 24-character string ending in "==", which
            // is the salt stored and later appended to the password.
            byte[] saltBytes = new byte[16];
            provider.GetBytes(saltBytes);

            return Convert.ToBase64String(saltBytes);
        }

        /// <summary>
        /// Method to generate salted hash
        /// </summary>
        /// <param name="password">plain text password</param>
        /// <param name="salt">salt string that generted by GenerateRandomSalt</param>
        /// <returns>hashed string against SHA256 algorithm</returns>
        public static string GenerateSaltedHash(string password, string salt)
        {
            UTF8Encoding encoder = new UTF8Encoding();

            // The HMAC key comes from Util.GetInternalPWD, so the same password and salt give the
            // same hash only while that value stays the same.
            HMACSHA256 shaHash = new HMACSHA256(encoder.GetBytes(Util.GetInternalPWD()));

            // The salt is appended after the password before encoding, so hashes made elsewhere
            // must concatenate in the same order.
            var clearPassword = encoder.GetBytes(password + salt);
            return Convert.ToBase64String(shaHash.ComputeHash(clearPassword));
        }
    }
}
