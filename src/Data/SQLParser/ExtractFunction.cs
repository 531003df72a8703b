/*
 * Stores EXTRACT(unit FROM source) as an expression node. The unit and the source are fixed at
 * construction. Operator and IsBracketed come from the base class.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// EXTRACT(unit FROM source).
	/// </summary>
	public sealed class ExtractFunction : ExpressionNode
	{
		private readonly DateTimeUnit m_unit;

		private readonly IExpression m_source;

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

		#region INode members

		public override INode Clone()
		{
			// The unit is passed as is, not cloned, so the copy shares it; the source gets a deep
			// copy. Operator and IsBracketed are not constructor arguments, so they must be copied
			// here or the copy loses them.
			ExtractFunction n = new ExtractFunction(m_unit, NodeUtil.Clone(m_source));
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
			// The unit is visited before the source, in the order they appear in the SQL text.
			NodeUtil.Traverse(m_unit, visitor);
			NodeUtil.Traverse(m_source, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
