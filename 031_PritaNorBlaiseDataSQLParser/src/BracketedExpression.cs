using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// An expression or subquery in parentheses; Spaced puts blanks inside them when written out.
	/// </summary>
	public sealed class BracketedExpression : IExpression
	{
		private readonly INode m_expression;

		private bool m_spaced;

		private ExpressionOperator m_operator;

		private bool m_isBracketed;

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

		public ExpressionOperator Operator
		{
			get
			{
				return m_operator;
			}
			set
			{
				m_operator = value;
			}
		}

		public bool IsBracketed
		{
			get
			{
				return m_isBracketed;
			}
			set
			{
				m_isBracketed = value;
			}
		}

		#region INode members

		public INode Clone()
		{
			BracketedExpression n = new BracketedExpression(NodeUtil.Clone(m_expression));
			n.Spaced = m_spaced;
			n.Operator = m_operator;
			n.IsBracketed = m_isBracketed;
			return n;
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			NodeUtil.Traverse(m_expression, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
