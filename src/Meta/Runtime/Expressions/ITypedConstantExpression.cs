/*
 * A constant expression that exposes its value with the static type T.
 */
namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public interface ITypedConstantExpression<T> :  IConstantExpression
    {
        T Value { get; }
    }
}
