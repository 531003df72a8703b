namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// A constant of the string system type.
    /// </summary>
    public interface IStringConstantExpression : ITypedConstantExpression<string>
    {
    }
}
