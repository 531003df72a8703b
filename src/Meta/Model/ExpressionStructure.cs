/*
 * Kinds of expression as distinct single-bit values from 1 to 2048, laid out like
 * DefinitionStructure, with Error as the highest bit.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ExpressionStructure
    {
        Constant = 1,
        Name = 2,
        ComposedName = 4,
        CollectionMember = 8,
        AppliedFunction = 16,
        Set = 32,
        Range = 64,
        Reflection = 128,
        Array = 256,
        // Names the prepared (runtime) model converts from.
        Simple = 512,
        SimpleName = 1024,
        Error = 2048
    }
}
