using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// Holds the Operator and IsBracketed that every expression carries; the node itself gives
	/// its operands, Clone and Traverse.
	/// </summary>
	public abstract class ExpressionNode : IExpression
	{
		private ExpressionOperator m_operator;

		private bool m_isBracketed;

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

		public abstract INode Clone();

		public abstract void Traverse(IVisitor visitor);

		#endregion
	}
}
