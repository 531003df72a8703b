/*
 * This anchored pattern accepts one or more ASCII letters, digits, underscores or hyphens, so
 * "ab_1" passes while "a b" and an empty string fail.
 */
namespace PritaNor.Blaise.Security
{
    public static class RegularExpressions
    {
        public const string UserName = @"^[a-zA-Z0-9_-]+$";
    }
}
