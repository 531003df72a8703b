/*
 * Loop statement with a body, an index variable, lower and upper bound expressions, and nullable
 * IndexMinimum and IndexMaximum integers alongside those bound expressions.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseForLoopStatement : IStatement
	{
		Nullable<int> IndexMinimum { get;}
		Nullable<int> IndexMaximum { get;}
		IStatementCollection Body { get;}
		IBaseAtomicNameExpression GetIndexVariable ();
		IBaseExpression GetLowerBound ();
		IBaseExpression GetUpperBound ();
	}
}
