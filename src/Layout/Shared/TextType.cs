/*
 * Default has no explicit value, so it follows UserDefined and equals 2.
 */
namespace PritaNor.Blaise.Layout.Shared
{
    public enum TextType
    {
        System = 0,
        UserDefined = 1,
        Default,
    }

}
