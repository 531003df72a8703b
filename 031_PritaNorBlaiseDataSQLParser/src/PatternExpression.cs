using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// The pattern of a LIKE, with its ESCAPE character expression when given.
	/// </summary>
	public sealed class PatternExpression : IExpression
	{
		private readonly IExpression m_expression;

		private IExpression m_escape;

		private ExpressionOperator m_operator;

		private bool m_isBracketed;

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
			PatternExpression n = new PatternExpression(NodeUtil.Clone(m_expression));
			n.Escape = NodeUtil.Clone(m_escape);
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
			NodeUtil.Traverse(m_escape, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
