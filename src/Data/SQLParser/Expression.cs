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
		/// True when the expression is a search condition: two conditions joined by AND or OR, or
		/// a comparison or predicate of terms (Data.Provider walks a condition whose left side is not
		/// composed as one comparison); false for a term (a lone value, a sign, arithmetic).
		/// </summary>
		public bool IsComposed
		{
			get
			{
				return Array.IndexOf(Conditions, Operator) >= 0;
			}
		}

		private static readonly ExpressionOperator[] Conditions = { ExpressionOperator.And, ExpressionOperator.Or,
			ExpressionOperator.Equal, ExpressionOperator.NotEqual, ExpressionOperator.Less, ExpressionOperator.LessOrEqual,
			ExpressionOperator.Greater, ExpressionOperator.GreaterOrEqual, ExpressionOperator.Like, ExpressionOperator.NotLike,
			ExpressionOperator.In, ExpressionOperator.NotIn, ExpressionOperator.IsNull, ExpressionOperator.IsNotNull,
			ExpressionOperator.Between, ExpressionOperator.Exists };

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
