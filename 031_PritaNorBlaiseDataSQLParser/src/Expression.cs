using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// An operator with its operands: Left Operator Right for a binary one, Operator Right
	/// for NOT or a sign, and a lone term with only Right filled.
	/// </summary>
	public sealed class Expression : ExpressionNode
	{
		private INode m_left;

		private INode m_right;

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

		/// <summary>
		/// True when the expression joins two operands (Left Operator Right): two search
		/// conditions with AND or OR, or the two sides of a comparison. 029 walks the WHERE tree
		/// down through composed expressions until the left operand is a lone term.
		/// </summary>
		public bool IsComposed
		{
			get
			{
				return m_left != null;
			}
		}

		public Expression(INode left, ExpressionOperator op, INode right)
		{
			m_left = left;
			Operator = op;
			m_right = right;
		}

		#region INode members

		public override INode Clone()
		{
			Expression n = new Expression();
			n.Left = NodeUtil.Clone(m_left);
			n.Operator = Operator;
			n.Right = NodeUtil.Clone(m_right);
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
			NodeUtil.Traverse(m_left, visitor);
			NodeUtil.Traverse(m_right, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
