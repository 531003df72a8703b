/*
 * A for loop statement, where the index variable (an atomic name) goes from the LowerBound
 * expression to the UpperBound expression for the statements in Body.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IForLoopStatement : IStatement, IMetaEntityScopeItem
    {
        IStatementCollection Body               { get; }
        IAtomicNameExpression        IndexVariable       { get; }
        IExpression     LowerBound          { get; }
        IExpression     UpperBound          { get; }
    }
}
