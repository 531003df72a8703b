/*
 * Stores CAST(expression AS type). The type name is kept as text, and up to two precisions may be
 * set. For CAST(x AS DECIMAL(10,2)), Precision is 10 and SecondPrecision is 2. For a type with no
 * parentheses, both stay 0.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// CAST(expression AS type), with the precisions given in parentheses after the type (0 when none).
	/// </summary>
	public sealed class TypeCast : ExpressionNode
	{
		private readonly IExpression m_expression;

		private readonly string m_typeName;

		/// <summary>
		/// The first number in the type's parentheses, or 0 when none was given.
		/// </summary>
		private int m_precision;

		/// <summary>
		/// The second number, as in DECIMAL(10,2); it is 0 when only one number or none was given.
		/// </summary>
		private int m_secondPrecision;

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

		#region INode members

		public override INode Clone()
		{
			// The type name is a string, so it is shared. The precisions, Operator and IsBracketed
			// are copied by hand because the constructor does not take them.
			TypeCast n = new TypeCast(NodeUtil.Clone(m_expression), m_typeName);
			n.Precision = m_precision;
			n.SecondPrecision = m_secondPrecision;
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
			// Only the cast operand is a node. The type name and the precisions are not visited
			// and must be read from the properties.
			NodeUtil.Traverse(m_expression, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
