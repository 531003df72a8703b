namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// A local name: an atomic name or an array member.
    /// </summary>
    public interface ILocalNameExpression : INameExpression
    {
    }
}
