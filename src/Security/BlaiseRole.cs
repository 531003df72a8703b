/*
 * These are the names of two built-in roles, Master and Service, as plain strings.
 */
namespace PritaNor.Blaise.Security
{
    public static class BlaiseRole
    {
        public const string Master = "Master";
        public const string Service = "Service";
    }
}
