namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// An array constant of numbers.
    /// </summary>
    public interface INumberArrayConstantExpression : IArrayConstantExpression, ITypedConstantExpression<decimal[]>
    {
    }
}
