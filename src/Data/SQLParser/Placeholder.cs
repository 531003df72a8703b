using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A "?" parameter marker; parameters are taken in the order the markers appear. There is one instance, Value.
	/// </summary>
	public sealed class Placeholder : INode
	{
		public static readonly Placeholder Value = new Placeholder();

		private Placeholder()
		{
		}

		#region INode members

		public INode Clone()
		{
			return this;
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
