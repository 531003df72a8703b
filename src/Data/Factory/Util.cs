/*
 * GetInternalPWD returns one constant string, visible only inside this assembly.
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
