/*
 * Supplies a fixed string through GetInternalPWD to code inside the same assembly.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Data.Factory
{
    internal static class Util
    {
        internal static string GetInternalPWD()
        {
            return "INTERNAL_PASSWORD_PLACEHOLDER";
        }
    }
}
