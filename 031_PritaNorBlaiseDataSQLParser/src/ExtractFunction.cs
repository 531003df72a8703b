using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// EXTRACT(unit FROM source).
	/// </summary>
	public sealed class ExtractFunction : IExpression
	{
		private readonly DateTimeUnit m_unit;

		private readonly IExpression m_source;

		private ExpressionOperator m_operator;

		private bool m_isBracketed;

		public ExtractFunction(DateTimeUnit unit, IExpression source)
		{
			m_unit = unit;
			m_source = source;
		}

		public DateTimeUnit Unit
		{
			get
			{
				return m_unit;
			}
		}

		public IExpression Source
		{
			get
			{
				return m_source;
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
			ExtractFunction n = new ExtractFunction(m_unit, NodeUtil.Clone(m_source));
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
			NodeUtil.Traverse(m_unit, visitor);
			NodeUtil.Traverse(m_source, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
