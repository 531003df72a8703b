using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// CAST(expression AS type), with the precisions given in parentheses after the type (0 when none).
	/// </summary>
	public sealed class TypeCast : IExpression
	{
		private readonly IExpression m_expression;

		private readonly string m_typeName;

		private int m_precision;

		private int m_secondPrecision;

		private ExpressionOperator m_operator;

		private bool m_isBracketed;

		public TypeCast(IExpression expression, string typeName)
		{
			m_expression = expression;
			m_typeName = typeName;
		}

		public IExpression Expression
		{
			get
			{
				return m_expression;
			}
		}

		public string TypeName
		{
			get
			{
				return m_typeName;
			}
		}

		public int Precision
		{
			get
			{
				return m_precision;
			}
			set
			{
				m_precision = value;
			}
		}

		public int SecondPrecision
		{
			get
			{
				return m_secondPrecision;
			}
			set
			{
				m_secondPrecision = value;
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
			TypeCast n = new TypeCast(NodeUtil.Clone(m_expression), m_typeName);
			n.Precision = m_precision;
			n.SecondPrecision = m_secondPrecision;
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
