#region Imported Types

using PritaNor.Blaise.Data.DataStructure.ComputableFunctions;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;

#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>Interface IExpressionValue(T)</title>
    /// <description>Expression value is a generic value of a specific type.  It
    /// also has a readonly ExpressionType that helps to distinguish the exact type that it is, as generics
    /// are not available in CLR 1.1.  The T generic type is what is used for evaluation in expressions.
    /// For instance, the IntegerExpressionValue contains a decimal value so that it conforms
    /// to BLAISE operational constraints.</description>
    /// <inheritance>IExpression</inheritance>
    /// <hierarchy>Data Structure.
    /// <kw term="Expression.IExpressionValue Interface">
    /// <keyword>
    /// <type>Expression Value</type></keyword></kw>Data Structure.</hierarchy>
    /// </publicRef>
    public interface IExpressionValue<T> : IExpressionValue
    {
        /// <publicRef>
        /// <title>Value Property</title>
        /// <description> Specifies the value of the T</description>
        /// </publicRef>
        T Value { get; set; }
    }
}
