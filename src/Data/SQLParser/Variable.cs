/*
 * Stores a variable reference as a leaf node. The name is kept as written, and the visitor
 * receives it through Perform alone.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A variable reference, its name kept as written.
	/// </summary>
	public sealed class Variable : INode
	{
		private readonly string m_name;

		public Variable(string name)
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

		#region INode members

		public INode Clone()
		{
			// The name is an immutable string, so sharing it makes an independent copy.
			return new Variable(m_name);
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}
			visitor.Perform(this);
		}

		#endregion
	}
}
