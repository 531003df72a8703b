namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// A constant of the real system type; its value is held as a decimal.
    /// </summary>
    public interface IRealConstantExpression : ITypedConstantExpression<decimal>
    {
    }
}
