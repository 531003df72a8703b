namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// A constant of a classification type: the code of its item.
    /// </summary>
    public interface IClassificationConstantExpression : ITypedConstantExpression<string>
    {
    }
}
