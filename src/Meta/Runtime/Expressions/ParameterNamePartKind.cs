/*
 * Internal list of the kinds of part that a parameter name can be made of.
 */
namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    internal enum ParameterNamePartKind
    {
        BlockChildName,
        ConvertedIndex,
        ExtractedIndex,
    }
}
