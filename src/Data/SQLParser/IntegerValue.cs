/*
 * Holds an integer literal as an immutable leaf of the statement tree; Clone copies the value into
 * a new node, and Traverse passes it to the visitor's Perform.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// Integer literal node, visited as a leaf through Perform.
	/// </summary>
	public sealed class IntegerValue : INode
	{
		private readonly int m_value;

		public IntegerValue(int v)
		{
			m_value = v;
		}

		public int Value
		{
			get
			{
				return m_value;
			}
		}

		#region INode members

		public INode Clone()
		{
			return new IntegerValue(m_value);
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}
			// A leaf has no children, so it gets no PerformBefore and PerformAfter pair.
			visitor.Perform(this);
		}

		#endregion
	}
}
