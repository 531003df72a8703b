namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// A constant of a set type: the codes of its members.
    /// </summary>
    public interface ISetConstantExpression : ITypedConstantExpression<int[]>
    {
    }
}
