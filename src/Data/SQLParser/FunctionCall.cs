/*
 * Stores a named function call: its name, its arguments, a * for forms like COUNT(*), and the
 * DISTINCT flag. Only the name is fixed at construction; the other parts are set afterwards
 * through the properties.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A call of a function by name, with its argument list, or * as in COUNT(*), and DISTINCT.
	/// </summary>
	public sealed class FunctionCall : ExpressionNode
	{
		private readonly string m_name;

		/// <summary>
		/// The head of the argument list, or null for a call with no arguments or with a *.
		/// </summary>
		private ExpressionItem m_expressionArguments;

		private Wildcard m_star;

		private bool m_distinct;

		public FunctionCall(string name)
		{
			m_name = name;
		}

		public string Name
		{
			get
			{
				return m_name;
			}
		}

		public ExpressionItem ExpressionArguments
		{
			get
			{
				return m_expressionArguments;
			}
			set
			{
				m_expressionArguments = value;
			}
		}

		public Wildcard Star
		{
			get
			{
				return m_star;
			}
			set
			{
				m_star = value;
			}
		}

		public bool Distinct
		{
			get
			{
				return m_distinct;
			}
			set
			{
				m_distinct = value;
			}
		}

		#region INode members

		public override INode Clone()
		{
			FunctionCall n = new FunctionCall(m_name);
			n.ExpressionArguments = NodeUtil.Clone(m_expressionArguments);
			// Star is not cloned; Wildcard.Clone returns the same single instance, so sharing it
			// gives the same result.
			n.Star = m_star;
			n.Distinct = m_distinct;
			// Operator and IsBracketed belong to the base class, so they are copied by hand.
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
			// Only the arguments are visited. The star, the name and DISTINCT are not passed to
			// the visitor, so a visitor that needs them must read the properties.
			NodeUtil.Traverse(m_expressionArguments, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
