/*
 * A range collection expression whose ranges are typed as a number range collection.
 */
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public interface INumberRangeCollectionExpression : IRangeCollectionExpression
    {
        INumberRangeCollection Ranges { get; }
    }
}
