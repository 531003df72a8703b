/*
 * Conditional statement exposing its condition, then-branch statements, an else branch, and a
 * settable flag marking it as an else-if.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseIfThenElseStatement : IStatement
	{
		IBaseCondition GetCondition ();
		IBaseElseBranch GetElseBranch ();
		IStatementCollection ThenBranch { get;}
		bool IsElseIf { get; set;}
	}
}
