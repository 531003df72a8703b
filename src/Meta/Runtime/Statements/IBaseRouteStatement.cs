using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    /// <summary>
    /// Base for statements that route one field using a route method.
    /// </summary>
    public interface IBaseRouteStatement : IStatement, IMetaEntityScopeItem
    {
        /// <summary>
        /// Returns the method of the statement
        /// </summary>
        RouteMethod Method { get; }

        /// <summary>
        /// Returns the main field (name) of the statement
        /// </summary>
        ILocalNameExpression MainField { get; }
    }
}
