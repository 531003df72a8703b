/*
 * Supplies a fixed internal password string to factory code.
 */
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
