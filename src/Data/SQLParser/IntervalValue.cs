/*
 * Stores INTERVAL [+|-] 'value' unit [(precision)]. It is not an expression node, so it keeps its
 * own Operator field for the optional sign. The value and the unit are fixed at construction. The
 * sign and the precision are set afterwards.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// INTERVAL [+|-] 'value' unit [(precision)]; Operator is the sign, if any.
	/// </summary>
	public sealed class IntervalValue : INode
	{
		private readonly StringValue m_value;

		private readonly DateTimeUnit m_unit;

		/// <summary>
		/// The sign, for example Minus for INTERVAL -'3' DAY; it is null when no sign was written.
		/// </summary>
		private ExpressionOperator m_operator;

		/// <summary>
		/// Stays 0 when no precision was given in parentheses.
		/// </summary>
		private int m_precision;

		public IntervalValue(StringValue value, DateTimeUnit unit)
		{
			m_value = value;
			m_unit = unit;
		}

		public StringValue Value
		{
			get
			{
				return m_value;
			}
		}

		public DateTimeUnit Unit
		{
			get
			{
				return m_unit;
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

		#region INode members

		public INode Clone()
		{
			// The value is copied through StringValue.Clone. The unit and the sign are shared, not
			// copied.
			IntervalValue n = new IntervalValue(NodeUtil.Clone(m_value), m_unit);
			n.Operator = m_operator;
			n.Precision = m_precision;
			return n;
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			// The sign and the precision are not nodes, so they are not visited; a visitor reads
			// them from the properties.
			NodeUtil.Traverse(m_value, visitor);
			NodeUtil.Traverse(m_unit, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
