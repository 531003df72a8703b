/*
 * Loop statement with a body, a read-only index variable, settable lower and upper bound
 * expressions, and nullable integer index limits.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IForLoopStatement : IStatement
	{
		Nullable<int> IndexMinimum { get;}
		Nullable<int> IndexMaximum { get;}
		IStatementCollection Body { get;}
		IAtomicNameExpression IndexVariable { get;}
		IExpression LowerBound { get; set;}
		IExpression UpperBound { get; set;}
	}
}
