namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// A constant of the boolean system type.
    /// </summary>
    public interface IBooleanConstantExpression : ITypedConstantExpression<bool>
    {
    }
}
