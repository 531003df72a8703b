using System;
using System.Runtime.InteropServices;
using System.Security;

namespace PritaNor.Blaise.Shared.Util
{
    /// <summary>
    /// The same conversions as Security.Security (NormalString, ToSecureString) for callers that
    /// only use Shared.Util.
    /// </summary>
    public static class SecureStringExtensions
    {
        /// <summary>
        /// The text of a secure string; null for null.
        /// </summary>
        public static string NormalString(this SecureString secureString)
        {
            if (secureString == null)
                return null;

            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }

        public static SecureString ConvertToSecureString(this string text)
        {
            var result = new SecureString();
            if (!string.IsNullOrEmpty(text))
            {
                foreach (char c in text)
                    result.AppendChar(c);
            }
            return result;
        }
    }
}
