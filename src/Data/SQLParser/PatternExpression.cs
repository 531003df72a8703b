/*
 * Stores the pattern side of a LIKE and an optional ESCAPE expression. The pattern is fixed at
 * construction and the escape is set afterwards. The escape stays null when no ESCAPE clause was
 * given, and NodeUtil then skips it in Clone and Traverse.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// The pattern of a LIKE, with its ESCAPE character expression when given.
	/// </summary>
	public sealed class PatternExpression : ExpressionNode
	{
		private readonly IExpression m_expression;

		private IExpression m_escape;

		public PatternExpression(IExpression expression)
		{
			m_expression = expression;
		}

		public IExpression Expression
		{
			get
			{
				return m_expression;
			}
		}

		public IExpression Escape
		{
			get
			{
				return m_escape;
			}
			set
			{
				m_escape = value;
			}
		}

		#region INode members

		public override INode Clone()
		{
			PatternExpression n = new PatternExpression(NodeUtil.Clone(m_expression));
			n.Escape = NodeUtil.Clone(m_escape);
			// Operator and IsBracketed live in the base class, so Clone copies them by hand.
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

			visitor.PerformBefore(this);
			// The pattern is visited before the escape, matching their source order.
			NodeUtil.Traverse(m_expression, visitor);
			NodeUtil.Traverse(m_escape, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
