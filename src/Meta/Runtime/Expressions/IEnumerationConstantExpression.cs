namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// A constant of an enumeration type: the code of its category.
    /// </summary>
    public interface IEnumerationConstantExpression : ITypedConstantExpression<int>
    {
    }
}
