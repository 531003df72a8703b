/*
 * An expression holding a collection of ranges, where Kind tells which value type the ranges cover
 * and GetRangeCollection returns them untyped.
 */
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public interface IRangeCollectionExpression : IExpression, IMetaEntityScopeItem
    {
        RangeCollectionKind Kind { get; }

        IRangeCollection GetRangeCollection();
    }
}
