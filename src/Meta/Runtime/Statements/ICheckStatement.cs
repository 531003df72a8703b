/*
 * A check statement that refers to what it checks through a local name expression.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface ICheckStatement : IStatement, IMetaEntityScopeItem
    {
        ILocalNameExpression Check { get; }
    }
}
