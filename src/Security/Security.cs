/*
 * Provides static helpers for credentials and permissions: SecureString conversion, AES encryption
 * of text to Base64 and back, an expiring variant that appends a time stamp before encrypting and
 * demands it back after decrypting, certificate lookup by subject, HMAC-SHA512 signing and claim
 * checks. The expiring overloads build on the plain Crypt extension and on NormalString. The three
 * permission checks share one rule: a null principal is refused, Master or Service role members
 * always pass, and anyone else needs a matching claim.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;

namespace PritaNor.Blaise.Security
{
    public static class Security
    {
        /// <summary>
        /// Convers a string to a secure string.
        /// </summary>
        /// <param name="text">Text to convert</param>
        /// <returns>Converted secure string</returns>
        public static SecureString ToSecureString(this string text)
        {
            SecureString password = new SecureString();
            // Null or empty text yields an empty, writable SecureString rather than null;
            // otherwise each character is appended in order.
            if (!string.IsNullOrEmpty(text))
            {
                text.ToCharArray().ToList().ForEach(x => password.AppendChar(x));
            }
            return password;
        }

       public static string Crypt(this string data, bool encrypt)
        {
            string output = string.Empty;

            // Null, empty and whitespace-only input all return null rather than an empty string,
            // so callers that pass empty text get null back.
            if (string.IsNullOrWhiteSpace(data))
            {
                System.Diagnostics.Trace.TraceInformation("No data to de/encrypt");

                return null;
            }
            
            Aes crypt = Aes.Create();
            crypt.Key = new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            crypt.IV = new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            // The flag picks the transform here and, below, which side is Base64: encryption reads
            // UTF-16 text and writes Base64, decryption reads Base64 and writes UTF-16 text.
            ICryptoTransform transform = encrypt ? crypt.CreateEncryptor() : crypt.CreateDecryptor();
            MemoryStream ms = new MemoryStream();


            CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);

            try
            {
                // Decryption input must be valid Base64; malformed text throws FormatException
                // here, which the catch below turns into a null result.
                byte[] inputData = encrypt ? Encoding.Unicode.GetBytes(data) : Convert.FromBase64String(data);

                cs.Write(inputData, 0, inputData.Length);
                // Closing the CryptoStream flushes the final padded block into ms; reading ms
                // earlier would miss the last bytes.
                cs.Close();

                if (encrypt)
                {
                    output = Convert.ToBase64String(ms.ToArray());       
                }
                else
                {
                    output = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            catch (Exception e)
            {

                // Every failure, such as corrupt ciphertext or padding on decryption, is logged
                // and turned into null instead of propagating.
                System.Diagnostics.Trace.TraceError("Cryptology failed with {0}, returning null. \n{1}", e.Message, e.ToString());
                output = null;
             
            }

            return output;

        }

        public static string Crypt(string data, DateTime validUntil, bool encrypt)
        {
            string output = string.Empty;


            // Expiry is checked first for both directions, so an expired stamp yields null even
            // when decrypting. The comparison uses ticks only, so validUntil is effectively read
            // as UTC whatever its Kind.
            if (DateTime.Now.ToUniversalTime() > validUntil)
            {
                System.Diagnostics.Trace.TraceInformation("Password has expired");
                return null;
            }

            // The stamp is twelve digits: seconds, two-digit year, day, 12-hour hour, minutes and
            // month, so two instants differing only by AM and PM or by century give the same
            // stamp.
            string timeOut = validUntil.ToString("ssyyddhhmmMM");

            if (encrypt)
            {
                // A null data concatenates as empty, so only the stamp is encrypted in that case.
                data = data + timeOut;
                output = data.Crypt(encrypt);
            }
            else
            {
                output = data.Crypt(encrypt);

                // The decrypted text must end with the stamp built from the same validUntil; any
                // other validUntil, or a failed decryption, denies access with null.
                if (output != null && output.EndsWith(timeOut))
                {
                    // Example: a 6-character password plus the 12-character stamp decrypts to 18
                    // characters, giving 6 here and the password back; text that is only the stamp
                    // gives 0 and an empty string.
                    int posEndofPassword = output.Length - timeOut.Length;
                    if (posEndofPassword > 0)
                    {
                        output = output.Substring(0, posEndofPassword);
                    }
                    else
                    {
                        output = string.Empty;
                    }
                }
                else
                {
                    output = null; // Access denied
                }

            }

            return output;

        }

        public static string Crypt(SecureString securePassword, DateTime validUntil, bool encrypt)
        {
            if (securePassword == null)
            {
                return null;
            }

            // An empty SecureString returns an empty string at once, before expiry is checked;
            // only non-empty values go through the expiring Crypt.
            if (securePassword.Length == 0)
            {
                return string.Empty;
            }

            return Crypt(securePassword.NormalString(), validUntil, encrypt);
        }

        /// <summary>
        /// Converts a secure string to a normal string. Takes care of memory leaks.
        /// </summary>
        /// <param name="securePassword">Secured password</param>
        /// <returns>Normaal string</returns>
        public static string NormalString(this SecureString securePassword)
        {
            if (securePassword == null)
            {
                return null;
            }

            if (securePassword.Length == 0)
            {
                return string.Empty;
            }
            // The characters sit in unmanaged memory only long enough to build the managed string,
            // and the finally block zeroes and frees that buffer even if copying throws.
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }

        /// <summary>
        /// Get certificate from store specified by arguments
        /// </summary>
        /// <param name="name"></param>
        /// <param name="location"></param>
        /// <param name="subjectName"></param>
        /// <returns></returns>
        public static X509Certificate2 GetCertificate(StoreName name, StoreLocation location, string subjectName)
        {
            // Store to search; Name = certificate store; Location = machine store (use Machine, User or Service) 
            X509Store store = new X509Store(name, location);
            X509Certificate2Collection certs = null;

            // Open the store
            store.Open(OpenFlags.ReadOnly);
            try
            {
                X509Certificate2 cert = null;

                certs = store.Certificates;

                // Go over certificates in collection
                for (int i = 0; i < certs.Count; i++)
                {
                    X509Certificate2 x509 = certs[i];

                    // Compare search name to subject name
                    if (x509.SubjectName.Name.ToLower() == subjectName.ToLower())
                    {
                        // Check to see if cert is null.
                        if (cert != null)
                        {
                            // A second match aborts the search, so the lookup succeeds only when
                            // exactly one certificate in the store carries the subject.
                            throw new ApplicationException(string.Format("There are multiple certificate for subject Name {0}", subjectName));
                        }

                        // Add cert to X509Certificate2
                        cert = new X509Certificate2(x509);
                    }
                }

                // If cert is null (certificate is not found), then throw exception.
                if (cert == null)
                {
                    throw new ApplicationException(string.Format("No certificate was found for subject Name {0}", subjectName));
                }
                return cert;
            }
            finally
            {
                // Be sure to reset all the certificates.
                if (certs != null)
                {
                    // Every certificate the store returned is reset before the store is closed, on
                    // success and on exception alike.
                    for (int i = 0; i < certs.Count; i++)
                    {
                        certs[i].Reset();
                    }
                }
                store.Close();
            }
        }

        /// <summary>
        /// Generates SHA512 hash signature
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="message">Message</param>
        /// <returns>SHA512 hash string</returns>
        public static string GetHmac512(byte[] key, string message)
        {
            using (var hmac = new HMACSHA512(key))
            {
                byte[] msg = Encoding.UTF8.GetBytes(message);
                // The message is encoded as UTF-8; HMACSHA512 yields 64 bytes, so the result is
                // 128 uppercase hexadecimal characters once the dashes BitConverter inserts are
                // removed.
                return BitConverter.ToString(hmac.ComputeHash(msg)).Replace("-", string.Empty);
            }
        }

        public static bool IsActionAllowed(ClaimsPrincipal principal, string action)
        {
            if (principal == null)
            {
                return false;
            }

            if (principal.IsInRole("Master") || principal.IsInRole("Service"))
            {
                return true;
            }

            // Anyone else needs an action claim whose value is the requested action;
            // IsServerparkAllowed and IsInstrumentAllowed repeat this rule with their own claim
            // types.
            return principal.HasClaim("http://schemas.blaise.nl/identity/claims/action", action);
        }

        public static bool IsServerparkAllowed(ClaimsPrincipal principal, string serverpark)
        {
            if (principal == null)
            {
                return false;
            }

            if (principal.IsInRole("Master") || principal.IsInRole("Service"))
            {
                return true;
            }

            return principal.HasClaim("http://schemas.blaise.nl/resource/claims/serverpark", serverpark);
        }

        public static bool IsInstrumentAllowed(ClaimsPrincipal principal, string instrument)
        {
            if (principal == null)
            {
                return false;
            }

            if (principal.IsInRole("Master") || principal.IsInRole("Service"))
            {
                return true;
            }

            return principal.HasClaim("http://schemas.blaise.nl/resource/claims/instrument", instrument);
        }
    }
}
