using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// The "*" of a select list or of COUNT(*). There is one instance, Value.
	/// </summary>
	public sealed class Wildcard : INode
	{
		public static readonly Wildcard Value = new Wildcard();

		private Wildcard()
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
