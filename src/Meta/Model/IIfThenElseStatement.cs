/*
 * Conditional statement with a condition, then and else branches and an else-if flag, plus
 * InsertElseIf, which returns an if-then-else statement.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IIfThenElseStatement : IStatement
	{
		IBaseCondition Condition { get;}
		IBaseElseBranch ElseBranch { get;}
		IStatementCollection ThenBranch { get;}
		bool IsElseIf { get; set;}
		IIfThenElseStatement InsertElseIf ();
	}
}
