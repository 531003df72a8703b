using System.Security;

namespace PritaNor.Blaise.Shared.Util
{
    /// <summary>
    /// The secure string conversions of Security.Security, under the names that the callers of
    /// Shared.Util use.
    /// </summary>
    public static class SecureStringExtensions
    {
        public static string NormalString(this SecureString secureString)
        {
            return PritaNor.Blaise.Security.Security.NormalString(secureString);
        }

        public static SecureString ConvertToSecureString(this string text)
        {
            return PritaNor.Blaise.Security.Security.ToSecureString(text);
        }
    }
}
