using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// An expression or search condition. Operator is the operator that joins its operands (or
	/// the unary sign before a term); IsBracketed tells that the source had it in parentheses.
	/// </summary>
	public interface IExpression : INode
	{
		ExpressionOperator Operator { get; set; }

		bool IsBracketed { get; set; }
	}
}
