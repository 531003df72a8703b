using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// An operator with its operands: Left Operator Right for a binary one, Operator Right
	/// for NOT or a sign, and a lone term with only Right filled.
	/// </summary>
	public sealed class Expression : IExpression
	{
		private INode m_left;

		private ExpressionOperator m_operator;

		private INode m_right;

		private bool m_isBracketed;

		public Expression()
		{
		}

		public INode Left
		{
			get
			{
				return m_left;
			}
			set
			{
				m_left = value;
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

		public INode Right
		{
			get
			{
				return m_right;
			}
			set
			{
				m_right = value;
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

		/// <summary>
		/// True when the expression joins two search conditions with AND or OR; its operands are
		/// then conditions themselves.
		/// </summary>
		public bool IsComposed
		{
			get
			{
				return m_operator == ExpressionOperator.And || m_operator == ExpressionOperator.Or;
			}
		}

		public Expression(INode left, ExpressionOperator op, INode right)
		{
			m_left = left;
			m_operator = op;
			m_right = right;
		}

		#region INode members

		public INode Clone()
		{
			Expression n = new Expression();
			n.Left = NodeUtil.Clone(m_left);
			n.Operator = m_operator;
			n.Right = NodeUtil.Clone(m_right);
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
			NodeUtil.Traverse(m_left, visitor);
			NodeUtil.Traverse(m_right, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
