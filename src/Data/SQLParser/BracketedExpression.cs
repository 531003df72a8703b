/*
 * Wraps one node in parentheses in the tree. Clone copies the inner node together with the Spaced,
 * Operator and IsBracketed settings, and Traverse walks the inner node between PerformBefore and
 * PerformAfter on the wrapper.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// An expression or subquery in parentheses; Spaced puts blanks inside them when written out.
	/// </summary>
	public sealed class BracketedExpression : ExpressionNode
	{
		private readonly INode m_expression;

		private bool m_spaced;

		public BracketedExpression(INode expression)
		{
			m_expression = expression;
		}

		public INode Expression
		{
			get
			{
				return m_expression;
			}
		}

		public bool Spaced
		{
			get
			{
				return m_spaced;
			}
			set
			{
				m_spaced = value;
			}
		}

		#region INode members

		public override INode Clone()
		{
			BracketedExpression n = new BracketedExpression(NodeUtil.Clone(m_expression));
			n.Spaced = m_spaced;
			n.Operator = Operator;
			n.IsBracketed = IsBracketed;
			return n;
		}

		public override void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			// The visitor gets a call before and after the inner node, where it can act on the
			// opening and closing of the brackets.
			visitor.PerformBefore(this);
			NodeUtil.Traverse(m_expression, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
