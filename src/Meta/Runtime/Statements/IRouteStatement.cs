/*
 * A route statement that adds the expressions passed as parameter values to the base method and
 * main field.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IRouteStatement : IBaseRouteStatement, IStatement, IMetaEntityScopeItem
    {
        IExpressionCollection ParameterValues { get; }
    }
}
