/*
 * A range collection expression whose ranges are typed as a string range collection.
 */
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public interface IStringRangeCollectionExpression : IRangeCollectionExpression
    {
        IStringRangeCollection Ranges { get; }
    }
}
