/*
 * An enumeration range made of one integer value instead of a lower and an upper bound.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public interface ISimpleEnumRange: IEnumRange
    {
        int  Value { get; }
    }
}
