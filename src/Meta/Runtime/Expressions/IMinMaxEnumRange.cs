/*
 * An enumeration range bounded by a lower and an upper integer value, as a specialised IEnumRange.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public interface IMinMaxEnumRange:  IEnumRange
    {
        int MinValue    { get; }
        int MaxValue    { get; }
    }
}
