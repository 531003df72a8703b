namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// A constant of the integer system type; its value is held as a decimal.
    /// </summary>
    public interface IIntegerConstantExpression : ITypedConstantExpression<decimal>
    {
    }
}
