namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// An array constant of strings.
    /// </summary>
    public interface IStringArrayConstantExpression : IArrayConstantExpression, ITypedConstantExpression<string[]>
    {
    }
}
