/*
 * These are integer permission values, and UserSecurityHierarchyNode treats only 1 (Allowed) as
 * granted and any other value as denied.
 */
namespace PritaNor.Blaise.Security
{
    public static class Permissions
    {
        public const int Denied = 0;
        public const int Allowed = 1;
    }
}
