/*
 * Three expected type kinds, numbered from zero: classification, enumeration and set.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ExpectedTypeKind
    {
        Classification = 0,
        Enumeration = 1,
        Set = 2
    }
}
