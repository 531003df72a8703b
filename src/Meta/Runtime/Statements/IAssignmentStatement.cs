/*
 * An assignment statement, where the right-hand expression is assigned to the name expression on
 * the left.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IAssignmentStatement : IStatement, IMetaEntityScopeItem
    {
        INameExpression LeftHandSide { get; }
        IExpression RightHandSide { get; }
    }
}
