/*
 * Distinguishes System (0, the default for an unset field) from UserDefined text roles.
 */
namespace PritaNor.Blaise.Layout.Shared
{
    public enum TextRoleType
    {
        System = 0,
        UserDefined = 1,
    }
}
