/*
 * An if statement with a condition, a then branch of statements and an else branch, where IsElseIf
 * flags an if statement that forms an else-if.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IIfThenElseStatement : IStatement, IMetaEntityScopeItem
    {
        ICondition Condition { get; }
        IStatementCollection ThenBranch { get; }
        IElseBranch ElseBranch { get; }
        bool IsElseIf { get; }
    }
}
